/*
 * Writes and reads ParkingPlace as a single Id string under key "0", with "Id" accepted as the key
 * when "0" is absent.
 */
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Missions_ParkingPlace_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.ParkingPlace> {
        public ParkingMania2_Economy_Missions_ParkingPlace_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Missions.ParkingPlace));
        }
        
        protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.ParkingPlace model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.Id);
            return result;
        }
        
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.ParkingPlace model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // If both keys are present, "0" is used and "Id" is ignored. No "$type" check is made
            // here, because Id is read directly as a string.
            memberName = data.ContainsKey("0") ? "0" : "Id";
            string modelId = model.Id;
            result += DeserializeMember(data, memberName, ref modelId);
            model.Id = modelId;
            return result;
        }
        
        /// <summary>
        /// Always returns a new ParkingPlace built with the parameterless constructor, so Id starts
        /// from that constructor's value until DoDeserialize assigns the one read from the data.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Missions.ParkingPlace();
        }
    }
}
