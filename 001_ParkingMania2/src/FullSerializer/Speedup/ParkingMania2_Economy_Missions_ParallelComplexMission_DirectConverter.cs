/*
 * Converts ParallelComplexMission to and from FullSerializer data with explicit member code. Its
 * keys are single letters, plus "3" for the award. DoSerialize writes the attempt and completion
 * counts, best time, two DateTime stamps, the parent-offset float, the award, the _isShowed flag
 * and Id. DoDeserialize reads Id first, then the rest in write order, using each member name as a
 * fallback key. Interface-typed and other values that carry "$type" are rebuilt as the recorded
 * runtime type and passed through Cast.
 */
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Missions_ParallelComplexMission_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.ParallelComplexMission> {
        /// <summary>
        /// Instantiating this converter registers ParallelComplexMission with
        /// fsAotCompilationManager.
        /// </summary>
        public ParkingMania2_Economy_Missions_ParallelComplexMission_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Missions.ParallelComplexMission));
        }
        
        /// <summary>
        /// The letter keys are not in alphabetical order of the members: AttemptCount is "h",
        /// CompleteCount "j", BestTime "g", FinishedTime "i", LastFinishedTime "l", the offset "k",
        /// MissionAward "3", _isShowed "f" and Id "e". DoDeserialize looks up exactly these
        /// strings, so both methods must stay in step.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.ParallelComplexMission model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember(serialized, "h", model.AttemptCount);
            result += SerializeMember(serialized, "j", model.CompleteCount);
            result += SerializeMember(serialized, "g", model.BestTime);
            // FinishedTime and LastFinishedTime are DateTime values, so their stored form is
            // whatever SerializeMember produces for DateTime, and DoDeserialize reads them back as
            // DateTime.
            result += SerializeMember(serialized, "i", model.FinishedTime);
            result += SerializeMember(serialized, "l", model.LastFinishedTime);
            result += SerializeMember(serialized, "k", model.TimeSinceParentMissionOffset);
            // MissionAward reuses the digit key "3" alongside the letter keys, and DoDeserialize
            // looks it up under that same "3".
            result += SerializeMember(serialized, "3", model.MissionAward);
            // _isShowed is accessed as a field from this converter, so it has to stay visible
            // here.
            result += SerializeMember(serialized, "f", model._isShowed);
            result += SerializeMember(serialized, "e", model.Id);
            return result;
        }
        
        /// <summary>
        /// Example: with data {"e": "m7", "h": 4, "CompleteCount": 2}, Id becomes "m7" and
        /// AttemptCount becomes 4 from "h". CompleteCount is read through its name because "j" is
        /// absent. The rest of the members are then looked up the same way.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.ParallelComplexMission model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // Id is looked up under "e", and the name "Id" is used only when "e" is missing.
            memberName = data.ContainsKey("e") ? "e" : "Id";
            string modelId = model.Id;
            result += DeserializeMember(data, memberName, ref modelId);
            model.Id = modelId;
            // AttemptCount is an int. If its data carries "$type", the object read as that type is
            // converted back to int through Cast.
            memberName = data.ContainsKey("h") ? "h" : "AttemptCount";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType = System.Type.GetType(actualTypeName);
                object modelMemberByMemberNameValue = null;
                result += DeserializeMember(data, memberName, actualType, out modelMemberByMemberNameValue);
                model.AttemptCount = Cast<int>(model.AttemptCount, modelMemberByMemberNameValue);
            }
            else {
                // The plain path reads the count into a local that starts from the current
                // AttemptCount and then copies it back.
                int modelAttemptCount = model.AttemptCount;
                result += DeserializeMember(data, memberName, ref modelAttemptCount);
                model.AttemptCount = modelAttemptCount;
            }
            memberName = data.ContainsKey("j") ? "j" : "CompleteCount";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName2 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType2 = System.Type.GetType(actualTypeName2);
                object modelMemberByMemberNameValue2 = null;
                result += DeserializeMember(data, memberName, actualType2, out modelMemberByMemberNameValue2);
                model.CompleteCount = Cast<int>(model.CompleteCount, modelMemberByMemberNameValue2);
            }
            else {
                int modelCompleteCount = model.CompleteCount;
                result += DeserializeMember(data, memberName, ref modelCompleteCount);
                model.CompleteCount = modelCompleteCount;
            }
            // BestTime is read as float, under "g" or, failing that, "BestTime".
            memberName = data.ContainsKey("g") ? "g" : "BestTime";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName3 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType3 = System.Type.GetType(actualTypeName3);
                object modelMemberByMemberNameValue3 = null;
                result += DeserializeMember(data, memberName, actualType3, out modelMemberByMemberNameValue3);
                model.BestTime = Cast<float>(model.BestTime, modelMemberByMemberNameValue3);
            }
            else {
                float modelBestTime = model.BestTime;
                result += DeserializeMember(data, memberName, ref modelBestTime);
                model.BestTime = modelBestTime;
            }
            // For FinishedTime, a "$type" entry would route the read through the recorded type
            // before Cast produces the DateTime that is stored.
            memberName = data.ContainsKey("i") ? "i" : "FinishedTime";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName4 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType4 = System.Type.GetType(actualTypeName4);
                object modelMemberByMemberNameValue4 = null;
                result += DeserializeMember(data, memberName, actualType4, out modelMemberByMemberNameValue4);
                model.FinishedTime = Cast<System.DateTime>(model.FinishedTime, modelMemberByMemberNameValue4);
            }
            else {
                // A DateTime is a value type, so the local is a copy, and only the assignment
                // after DeserializeMember changes the model.
                System.DateTime modelFinishedTime = model.FinishedTime;
                result += DeserializeMember(data, memberName, ref modelFinishedTime);
                model.FinishedTime = modelFinishedTime;
            }
            // LastFinishedTime uses "l" and is handled exactly like FinishedTime.
            memberName = data.ContainsKey("l") ? "l" : "LastFinishedTime";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName5 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType5 = System.Type.GetType(actualTypeName5);
                object modelMemberByMemberNameValue5 = null;
                result += DeserializeMember(data, memberName, actualType5, out modelMemberByMemberNameValue5);
                model.LastFinishedTime = Cast<System.DateTime>(model.LastFinishedTime, modelMemberByMemberNameValue5);
            }
            else {
                System.DateTime modelLastFinishedTime = model.LastFinishedTime;
                result += DeserializeMember(data, memberName, ref modelLastFinishedTime);
                model.LastFinishedTime = modelLastFinishedTime;
            }
            // TimeSinceParentMissionOffset is read as float from "k" or from its full name.
            memberName = data.ContainsKey("k") ? "k" : "TimeSinceParentMissionOffset";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName6 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType6 = System.Type.GetType(actualTypeName6);
                object modelMemberByMemberNameValue6 = null;
                result += DeserializeMember(data, memberName, actualType6, out modelMemberByMemberNameValue6);
                model.TimeSinceParentMissionOffset = Cast<float>(model.TimeSinceParentMissionOffset, modelMemberByMemberNameValue6);
            }
            else {
                float modelTimeSinceParentMissionOffset = model.TimeSinceParentMissionOffset;
                result += DeserializeMember(data, memberName, ref modelTimeSinceParentMissionOffset);
                model.TimeSinceParentMissionOffset = modelTimeSinceParentMissionOffset;
            }
            // MissionAward is typed as IAward. This is where a "$type" entry in the data chooses
            // the concrete award class.
            memberName = data.ContainsKey("3") ? "3" : "MissionAward";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName7 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType7 = System.Type.GetType(actualTypeName7);
                object modelMemberByMemberNameValue7 = null;
                result += DeserializeMember(data, memberName, actualType7, out modelMemberByMemberNameValue7);
                model.MissionAward = Cast<ParkingMania2.Economy.Award.IAward>(model.MissionAward, modelMemberByMemberNameValue7);
            }
            else {
                // Without "$type", the award is read with the declared IAward type, starting from
                // the current MissionAward.
                ParkingMania2.Economy.Award.IAward modelMissionAward = model.MissionAward;
                result += DeserializeMember(data, memberName, ref modelMissionAward);
                model.MissionAward = modelMissionAward;
            }
            // _isShowed is the last member read, using "f" or the field name as the key.
            memberName = data.ContainsKey("f") ? "f" : "_isShowed";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName8 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType8 = System.Type.GetType(actualTypeName8);
                object modelMemberByMemberNameValue8 = null;
                result += DeserializeMember(data, memberName, actualType8, out modelMemberByMemberNameValue8);
                model._isShowed = Cast<bool>(model._isShowed, modelMemberByMemberNameValue8);
            }
            else {
                bool modelIsShowed = model._isShowed;
                result += DeserializeMember(data, memberName, ref modelIsShowed);
                model._isShowed = modelIsShowed;
            }
            // result is returned after all nine members have been attempted and their outcomes
            // merged.
            return result;
        }
        
        /// <summary>
        /// The mission is always created with its parameterless constructor, whatever the data
        /// contains, so DoDeserialize begins from those defaults.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Missions.ParallelComplexMission();
        }
    }
}
