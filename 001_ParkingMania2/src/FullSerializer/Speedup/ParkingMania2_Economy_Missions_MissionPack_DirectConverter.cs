/*
 * Maps MissionPack to and from FullSerializer data with explicit per-member code. VehicleKind,
 * ExpireTimeLimit, Award, IsAwardApplied, Missions, _lifeTime and Id use the keys "0", "7", "3",
 * "4", "2", "8" and "6". These keys are not in member order, and "1" and "5" are unused.
 * DoDeserialize reads Id first and then the others in write order. Each lookup accepts the member
 * name when the numeric key is missing, and values tagged with "$type" are rebuilt as that
 * recorded type.
 */
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Missions_MissionPack_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.MissionPack> {
        /// <summary>
        /// Constructing the converter adds MissionPack to fsAotCompilationManager.
        /// </summary>
        public ParkingMania2_Economy_Missions_MissionPack_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Missions.MissionPack));
        }
        
        /// <summary>
        /// The numeric keys must not be reused for different members. Stored packs are matched by
        /// key, so moving a member to another number would make old data load into the wrong member
        /// or fall back to the name lookup.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.MissionPack model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.VehicleKind);
            result += SerializeMember(serialized, "7", model.ExpireTimeLimit);
            result += SerializeMember(serialized, "3", model.Award);
            result += SerializeMember(serialized, "4", model.IsAwardApplied);
            // Missions is a list of the IMission interface, stored under "2".
            result += SerializeMember(serialized, "2", model.Missions);
            result += SerializeMember(serialized, "8", model._lifeTime);
            result += SerializeMember(serialized, "6", model.Id);
            return result;
        }
        
        /// <summary>
        /// Example: with data {"6": "p1", "7": 30, "ExpireTimeLimit": 60}, Id becomes "p1" and
        /// ExpireTimeLimit becomes 30. The "7" key is preferred, so the name entry holding 60 is
        /// never read.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.MissionPack model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            memberName = data.ContainsKey("6") ? "6" : "Id";
            string modelId = model.Id;
            result += DeserializeMember(data, memberName, ref modelId);
            model.Id = modelId;
            // VehicleKind is the first member read after Id. It uses key "0", with "VehicleKind"
            // as the fallback.
            memberName = data.ContainsKey("0") ? "0" : "VehicleKind";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType = System.Type.GetType(actualTypeName);
                object modelMemberByMemberNameValue = null;
                result += DeserializeMember(data, memberName, actualType, out modelMemberByMemberNameValue);
                // When the data names a runtime type for VehicleKind, the object read as that type
                // is passed through Cast to become the declared VehicleKind type.
                model.VehicleKind = Cast<ParkingMania2.Economy.Existing.VehicleKind>(model.VehicleKind, modelMemberByMemberNameValue);
            }
            else {
                ParkingMania2.Economy.Existing.VehicleKind modelVehicleKind = model.VehicleKind;
                result += DeserializeMember(data, memberName, ref modelVehicleKind);
                model.VehicleKind = modelVehicleKind;
            }
            // ExpireTimeLimit is stored under "7", even though it is the second member written.
            memberName = data.ContainsKey("7") ? "7" : "ExpireTimeLimit";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName2 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType2 = System.Type.GetType(actualTypeName2);
                object modelMemberByMemberNameValue2 = null;
                result += DeserializeMember(data, memberName, actualType2, out modelMemberByMemberNameValue2);
                model.ExpireTimeLimit = Cast<float>(model.ExpireTimeLimit, modelMemberByMemberNameValue2);
            }
            else {
                float modelExpireTimeLimit = model.ExpireTimeLimit;
                result += DeserializeMember(data, memberName, ref modelExpireTimeLimit);
                model.ExpireTimeLimit = modelExpireTimeLimit;
            }
            // Award is declared as IAward, so a "$type" entry in its data decides which concrete
            // award class is built.
            memberName = data.ContainsKey("3") ? "3" : "Award";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName3 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType3 = System.Type.GetType(actualTypeName3);
                object modelMemberByMemberNameValue3 = null;
                result += DeserializeMember(data, memberName, actualType3, out modelMemberByMemberNameValue3);
                model.Award = Cast<ParkingMania2.Economy.Award.IAward>(model.Award, modelMemberByMemberNameValue3);
            }
            else {
                // Without "$type", DeserializeMember reads the award using the declared IAward
                // type and the pack's current Award as its starting value.
                ParkingMania2.Economy.Award.IAward modelAward = model.Award;
                result += DeserializeMember(data, memberName, ref modelAward);
                model.Award = modelAward;
            }
            memberName = data.ContainsKey("4") ? "4" : "IsAwardApplied";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName4 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType4 = System.Type.GetType(actualTypeName4);
                object modelMemberByMemberNameValue4 = null;
                result += DeserializeMember(data, memberName, actualType4, out modelMemberByMemberNameValue4);
                model.IsAwardApplied = Cast<bool>(model.IsAwardApplied, modelMemberByMemberNameValue4);
            }
            else {
                bool modelIsAwardApplied = model.IsAwardApplied;
                result += DeserializeMember(data, memberName, ref modelIsAwardApplied);
                model.IsAwardApplied = modelIsAwardApplied;
            }
            // The "$type" check here applies to the list value as a whole. In this branch, the
            // recorded type determines the collection that is built, and Cast converts it back to
            // List of IMission.
            memberName = data.ContainsKey("2") ? "2" : "Missions";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName5 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType5 = System.Type.GetType(actualTypeName5);
                object modelMemberByMemberNameValue5 = null;
                result += DeserializeMember(data, memberName, actualType5, out modelMemberByMemberNameValue5);
                model.Missions = Cast<System.Collections.Generic.List<ParkingMania2.Economy.Missions.IMission>>(model.Missions, modelMemberByMemberNameValue5);
            }
            else {
                // The local list starts as the pack's current Missions reference, and whatever
                // DeserializeMember leaves in it is assigned back to Missions.
                System.Collections.Generic.List<ParkingMania2.Economy.Missions.IMission> modelMissions = model.Missions;
                result += DeserializeMember(data, memberName, ref modelMissions);
                model.Missions = modelMissions;
            }
            // _lifeTime is the last member read. It uses key "8", with the field name as the
            // fallback.
            memberName = data.ContainsKey("8") ? "8" : "_lifeTime";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName6 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType6 = System.Type.GetType(actualTypeName6);
                object modelMemberByMemberNameValue6 = null;
                result += DeserializeMember(data, memberName, actualType6, out modelMemberByMemberNameValue6);
                model._lifeTime = Cast<float>(model._lifeTime, modelMemberByMemberNameValue6);
            }
            else {
                float model_lifeTime = model._lifeTime;
                result += DeserializeMember(data, memberName, ref model_lifeTime);
                model._lifeTime = model_lifeTime;
            }
            // result carries the merged outcome of all seven member reads.
            return result;
        }
        
        /// <summary>
        /// A new MissionPack is always created from the parameterless constructor, and its initial
        /// state seeds every local before the stored values are applied.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Missions.MissionPack();
        }
    }
}
