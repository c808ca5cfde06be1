/*
 * Converts a BaseCampaignMission's saved progress to and from fsData under compact one-character
 * keys. These mix digits and letters: "j" coins taken, "k" world objects, "2" attempts, "m"
 * completions, "1" best time, "h" and "n" finish times, "l" parent offset, "5" award, "i" shown
 * flag, "g" Id. DoDeserialize reads Id first, then the other ten members in the order they are
 * written, preferring each compact key and falling back to the member's name. Except for Id, a
 * stored value that is a dictionary with "$type" is built as the named type and cast to the
 * declared type; that is how a concrete award can reach the interface-typed MissionAward field.
 * All per-member fsResults are accumulated, and reading carries on past failures.
 */
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_MissionLogic_Campaign_BaseCampaignMission_DirectConverter : fsDirectConverter<global::ParkingMania2.MissionLogic.Campaign.BaseCampaignMission>
    {
        /// <summary>
        /// The mission type is added to fsAotCompilationManager each time this converter is
        /// instantiated.
        /// </summary>
        public ParkingMania2_MissionLogic_Campaign_BaseCampaignMission_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.MissionLogic.Campaign.BaseCampaignMission));
        }

        protected override fsResult DoSerialize(global::ParkingMania2.MissionLogic.Campaign.BaseCampaignMission model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;

            // Every key here must match the compact key DoDeserialize tries first; renaming one on
            // this side alone would make old and new data disagree.
            result += this.SerializeMember(serialized, "j", model.CoinTaken);
            result += this.SerializeMember(serialized, "k", model.WorldObjects);
            // Example: a mission tried 4 times and completed twice is written as "2": 4 and "m":
            // 2.
            result += this.SerializeMember(serialized, "2", model.AttemptCount);
            result += this.SerializeMember(serialized, "m", model.CompleteCount);
            result += this.SerializeMember(serialized, "1", model.BestTime);
            result += this.SerializeMember(serialized, "h", model.FinishedTime);
            result += this.SerializeMember(serialized, "n", model.LastFinishedTime);
            result += this.SerializeMember(serialized, "l", model.TimeSinceParentMissionOffset);
            // MissionAward is declared as the interface IAward, so the stored form has to carry
            // enough to rebuild a concrete award.
            result += this.SerializeMember(serialized, "5", model.MissionAward);
            result += this.SerializeMember(serialized, "i", model._isShowed);
            result += this.SerializeMember(serialized, "g", model.Id);

            return result;
        }



        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.MissionLogic.Campaign.BaseCampaignMission model)
        {
            fsResult result = fsResult.Success;

            string memberName = null;
            // Id is resolved by key only, from "g" or else "Id". It skips the "$type" check that
            // every other member here goes through.
            memberName = !data.ContainsKey("g") ? "Id" : "g";
            string model_Id_temp = model.Id;
            result += this.DeserializeMember(data, memberName, ref model_Id_temp);
            model.Id = model_Id_temp;
            // CoinTaken is a Dictionary<string, double>. It is stored and restored as one member,
            // so the entire map is replaced or filled by the serializer.
            memberName = !data.ContainsKey("j") ? "CoinTaken" : "j";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_CoinTaken_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_CoinTaken_tempResult);
                model.CoinTaken = this.Cast<global::System.Collections.Generic.Dictionary<string, double>>(model.CoinTaken, model_CoinTaken_tempResult);
            }
            else
            {
                global::System.Collections.Generic.Dictionary<string, double> model_CoinTaken_temp = model.CoinTaken;
                result += this.DeserializeMember(data, memberName, ref model_CoinTaken_temp);
                model.CoinTaken = model_CoinTaken_temp;
            }
            // WorldObjects is a List of CampaignWorldObjectLink. A "$type" value is cast back to
            // that exact list type.
            memberName = !data.ContainsKey("k") ? "WorldObjects" : "k";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_WorldObjects_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_WorldObjects_tempResult);
                model.WorldObjects = this.Cast<global::System.Collections.Generic.List<global::ParkingMania2.MissionLogic.Campaign.CampaignWorldObjectLink>>(model.WorldObjects, model_WorldObjects_tempResult);
            }
            else
            {
                global::System.Collections.Generic.List<global::ParkingMania2.MissionLogic.Campaign.CampaignWorldObjectLink> model_WorldObjects_temp = model.WorldObjects;
                result += this.DeserializeMember(data, memberName, ref model_WorldObjects_temp);
                model.WorldObjects = model_WorldObjects_temp;
            }
            // For older data such as {"AttemptCount": 4}, the missing "2" key makes the lookup use
            // "AttemptCount", and 4 is still restored.
            memberName = !data.ContainsKey("2") ? "AttemptCount" : "2";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_AttemptCount_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_AttemptCount_tempResult);
                model.AttemptCount = this.Cast<int>(model.AttemptCount, model_AttemptCount_tempResult);
            }
            else
            {
                int model_AttemptCount_temp = model.AttemptCount;
                result += this.DeserializeMember(data, memberName, ref model_AttemptCount_temp);
                model.AttemptCount = model_AttemptCount_temp;
            }
            // CompleteCount uses "m", falling back to "CompleteCount".
            memberName = !data.ContainsKey("m") ? "CompleteCount" : "m";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_CompleteCount_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_CompleteCount_tempResult);
                model.CompleteCount = this.Cast<int>(model.CompleteCount, model_CompleteCount_tempResult);
            }
            else
            {
                int model_CompleteCount_temp = model.CompleteCount;
                result += this.DeserializeMember(data, memberName, ref model_CompleteCount_temp);
                model.CompleteCount = model_CompleteCount_temp;
            }
            // BestTime is a float under "1", or "BestTime" when "1" is absent.
            memberName = !data.ContainsKey("1") ? "BestTime" : "1";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_BestTime_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_BestTime_tempResult);
                model.BestTime = this.Cast<float>(model.BestTime, model_BestTime_tempResult);
            }
            else
            {
                float model_BestTime_temp = model.BestTime;
                result += this.DeserializeMember(data, memberName, ref model_BestTime_temp);
                model.BestTime = model_BestTime_temp;
            }
            // FinishedTime is a System.DateTime struct; the temp copy is written back so the
            // model's field changes.
            memberName = !data.ContainsKey("h") ? "FinishedTime" : "h";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_FinishedTime_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_FinishedTime_tempResult);
                model.FinishedTime = this.Cast<System.DateTime>(model.FinishedTime, model_FinishedTime_tempResult);
            }
            else
            {
                System.DateTime model_FinishedTime_temp = model.FinishedTime;
                result += this.DeserializeMember(data, memberName, ref model_FinishedTime_temp);
                model.FinishedTime = model_FinishedTime_temp;
            }
            // LastFinishedTime is read separately from FinishedTime, under "n" or
            // "LastFinishedTime", so the two dates can differ.
            memberName = !data.ContainsKey("n") ? "LastFinishedTime" : "n";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_LastFinishedTime_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_LastFinishedTime_tempResult);
                model.LastFinishedTime = this.Cast<System.DateTime>(model.LastFinishedTime, model_LastFinishedTime_tempResult);
            }
            else
            {
                System.DateTime model_LastFinishedTime_temp = model.LastFinishedTime;
                result += this.DeserializeMember(data, memberName, ref model_LastFinishedTime_temp);
                model.LastFinishedTime = model_LastFinishedTime_temp;
            }
            // TimeSinceParentMissionOffset is a float stored under "l".
            memberName = !data.ContainsKey("l") ? "TimeSinceParentMissionOffset" : "l";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_TimeSinceParentMissionOffset_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_TimeSinceParentMissionOffset_tempResult);
                model.TimeSinceParentMissionOffset = this.Cast<float>(model.TimeSinceParentMissionOffset, model_TimeSinceParentMissionOffset_tempResult);
            }
            else
            {
                float model_TimeSinceParentMissionOffset_temp = model.TimeSinceParentMissionOffset;
                result += this.DeserializeMember(data, memberName, ref model_TimeSinceParentMissionOffset_temp);
                model.TimeSinceParentMissionOffset = model_TimeSinceParentMissionOffset_temp;
            }
            // When the award is stored as a dictionary whose "$type" names a type, that type is
            // resolved with System.Type.GetType, deserialized, and cast to IAward. Other stored
            // forms go through the ref path with the field's current value as the starting point.
            memberName = !data.ContainsKey("5") ? "MissionAward" : "5";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_MissionAward_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_MissionAward_tempResult);
                model.MissionAward = this.Cast<global::ParkingMania2.Economy.Award.IAward>(model.MissionAward, model_MissionAward_tempResult);
            }
            else
            {
                global::ParkingMania2.Economy.Award.IAward model_MissionAward_temp = model.MissionAward;
                result += this.DeserializeMember(data, memberName, ref model_MissionAward_temp);
                model.MissionAward = model_MissionAward_temp;
            }
            // _isShowed is read last, under "i" or "_isShowed".
            memberName = !data.ContainsKey("i") ? "_isShowed" : "i";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model__isShowed_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model__isShowed_tempResult);
                model._isShowed = this.Cast<bool>(model._isShowed, model__isShowed_tempResult);
            }
            else
            {
                bool model__isShowed_temp = model._isShowed;
                result += this.DeserializeMember(data, memberName, ref model__isShowed_temp);
                model._isShowed = model__isShowed_temp;
            }

            return result;
        }

        /// <summary>
        /// Returns a new BaseCampaignMission without looking at data or storageType; every saved
        /// field is then applied by DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new global::ParkingMania2.MissionLogic.Campaign.BaseCampaignMission();
        }
    }
}
