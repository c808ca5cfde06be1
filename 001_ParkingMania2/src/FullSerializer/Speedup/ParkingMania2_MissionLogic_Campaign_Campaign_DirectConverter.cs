/*
 * Converts a Campaign, an Id and a list of missions, to and from fsData under the keys "1" and
 * "0". DoDeserialize sets Id first, from "1" or else "Id", and then the Missions list, from "0" or
 * else "Missions". The list is declared as List<IMission>. When the stored list is a dictionary
 * with a "$type" entry, the named type is resolved, deserialized, and cast back to that list type;
 * otherwise the existing list reference is passed by ref and replaced by the result. Both members'
 * fsResults are summed into the return value.
 */
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_MissionLogic_Campaign_Campaign_DirectConverter : fsDirectConverter<global::ParkingMania2.MissionLogic.Campaign.Campaign>
    {
        public ParkingMania2_MissionLogic_Campaign_Campaign_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.MissionLogic.Campaign.Campaign));
        }

        protected override fsResult DoSerialize(global::ParkingMania2.MissionLogic.Campaign.Campaign model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;

            // Missions is serialized as one member holding the whole list.
            result += this.SerializeMember(serialized, "0", model.Missions);
            result += this.SerializeMember(serialized, "1", model.Id);

            return result;
        }



        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.MissionLogic.Campaign.Campaign model)
        {
            fsResult result = fsResult.Success;

            string memberName = null;
            // Id looks only at its two possible keys and never takes the "$type" path.
            memberName = !data.ContainsKey("1") ? "Id" : "1";
            string model_Id_temp = model.Id;
            result += this.DeserializeMember(data, memberName, ref model_Id_temp);
            model.Id = model_Id_temp;
            // Example: {"Id": "c1", "Missions": [...]} has neither "1" nor "0", so both lookups
            // fall back to the field names.
            memberName = !data.ContainsKey("0") ? "Missions" : "0";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_Missions_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_Missions_tempResult);
                model.Missions = this.Cast<global::System.Collections.Generic.List<global::ParkingMania2.Economy.Missions.IMission>>(model.Missions, model_Missions_tempResult);
            }
            else
            {
                global::System.Collections.Generic.List<global::ParkingMania2.Economy.Missions.IMission> model_Missions_temp = model.Missions;
                result += this.DeserializeMember(data, memberName, ref model_Missions_temp);
                model.Missions = model_Missions_temp;
            }

            return result;
        }

        /// <summary>
        /// Ignores its arguments and returns a new Campaign for DoDeserialize to fill.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new global::ParkingMania2.MissionLogic.Campaign.Campaign();
        }
    }
}
