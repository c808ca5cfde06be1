/*
 * Converts PickupMissionSlot objects to and from FullSerializer dictionaries by hand, one member
 * at a time, instead of through reflection. DoSerialize writes seven members under the short keys
 * "0" to "6". DoDeserialize reads them back into the object that CreateInstance supplies, and it
 * accepts either the short key or the member's own name. This key-to-member mapping is what stored
 * data depends on, so DoSerialize and DoDeserialize have to change together. Any member whose
 * stored value carries a "$type" entry is rebuilt as that recorded type and then cast back to the
 * declared member type.
 */
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Missions_Generation_PickupMissionSlot_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.Generation.PickupMissionSlot> {
        /// <summary>
        /// The slot type is registered with fsAotCompilationManager as a side effect of
        /// constructing the converter, not of any serialize call, so the registration happens each
        /// time an instance is built.
        /// </summary>
        public ParkingMania2_Economy_Missions_Generation_PickupMissionSlot_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Missions.Generation.PickupMissionSlot));
        }
        
        /// <summary>
        /// Each SerializeMember result is added into result, so a failure on one member stays in
        /// the returned fsResult while the later members are still written. The keys are what
        /// appears in the output, so renaming a model member leaves existing data readable, but
        /// changing a key here does not.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.Generation.PickupMissionSlot model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.LifeTime);
            result += SerializeMember(serialized, "1", model.Offset);
            result += SerializeMember(serialized, "2", model.Delay);
            result += SerializeMember(serialized, "3", model.Mission);
            // _isLocked and _cachedPlayerLevel are reached by name from outside their class, so
            // they must stay visible to this converter or this file stops compiling.
            result += SerializeMember(serialized, "4", model._isLocked);
            result += SerializeMember(serialized, "5", model._cachedPlayerLevel);
            result += SerializeMember(serialized, "6", model.Id);
            return result;
        }
        
        /// <summary>
        /// The object is filled in place through the ref parameter. Id is read first even though it
        /// is written last, and the other members follow in key order. Example: for data {"6":
        /// "a1", "LifeTime": 2.5}, Id comes from "6", and LifeTime comes from the "LifeTime" key
        /// because "0" is absent.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.Generation.PickupMissionSlot model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // The short key takes priority: if both "6" and "Id" are present, only "6" is read and
            // "Id" is ignored.
            memberName = data.ContainsKey("6") ? "6" : "Id";
            // A property cannot be passed by ref. The current value is therefore copied into a
            // local, updated through DeserializeMember, and written back.
            string modelId = model.Id;
            result += DeserializeMember(data, memberName, ref modelId);
            model.Id = modelId;
            memberName = data.ContainsKey("0") ? "0" : "LifeTime";
            // A dictionary value that holds "$type" records the runtime type it was written as,
            // and this branch follows that type instead of the declared float. The ContainsKey
            // test runs first, so the indexer is never used on a key that is missing.
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName = data[memberName].AsDictionary["$type"].AsString;
                // Type.GetType resolves the recorded name at run time and returns null if the name
                // cannot be resolved.
                System.Type actualType = System.Type.GetType(actualTypeName);
                object modelMemberByMemberNameValue = null;
                result += DeserializeMember(data, memberName, actualType, out modelMemberByMemberNameValue);
                // Cast is given both the current LifeTime and the untyped deserialized object, and
                // its return value replaces LifeTime.
                model.LifeTime = Cast<float>(model.LifeTime, modelMemberByMemberNameValue);
            }
            else {
                // This is the plain path. A stored float is read straight into a local that starts
                // from the current LifeTime.
                float modelLifeTime = model.LifeTime;
                result += DeserializeMember(data, memberName, ref modelLifeTime);
                model.LifeTime = modelLifeTime;
            }
            memberName = data.ContainsKey("1") ? "1" : "Offset";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName2 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType2 = System.Type.GetType(actualTypeName2);
                object modelMemberByMemberNameValue2 = null;
                result += DeserializeMember(data, memberName, actualType2, out modelMemberByMemberNameValue2);
                model.Offset = Cast<float>(model.Offset, modelMemberByMemberNameValue2);
            }
            else {
                float modelOffset = model.Offset;
                result += DeserializeMember(data, memberName, ref modelOffset);
                model.Offset = modelOffset;
            }
            memberName = data.ContainsKey("2") ? "2" : "Delay";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName3 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType3 = System.Type.GetType(actualTypeName3);
                object modelMemberByMemberNameValue3 = null;
                result += DeserializeMember(data, memberName, actualType3, out modelMemberByMemberNameValue3);
                model.Delay = Cast<float>(model.Delay, modelMemberByMemberNameValue3);
            }
            else {
                float modelDelay = model.Delay;
                result += DeserializeMember(data, memberName, ref modelDelay);
                model.Delay = modelDelay;
            }
            // Mission is declared as the IMission interface, so this is where "$type" matters
            // most. The concrete mission class recorded in the data decides what object is built,
            // and Cast then assigns it back as IMission.
            memberName = data.ContainsKey("3") ? "3" : "Mission";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName4 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType4 = System.Type.GetType(actualTypeName4);
                object modelMemberByMemberNameValue4 = null;
                result += DeserializeMember(data, memberName, actualType4, out modelMemberByMemberNameValue4);
                model.Mission = Cast<ParkingMania2.Economy.Missions.IMission>(model.Mission, modelMemberByMemberNameValue4);
            }
            else {
                ParkingMania2.Economy.Missions.IMission modelMission = model.Mission;
                result += DeserializeMember(data, memberName, ref modelMission);
                model.Mission = modelMission;
            }
            memberName = data.ContainsKey("4") ? "4" : "_isLocked";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName5 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType5 = System.Type.GetType(actualTypeName5);
                object modelMemberByMemberNameValue5 = null;
                result += DeserializeMember(data, memberName, actualType5, out modelMemberByMemberNameValue5);
                model._isLocked = Cast<bool>(model._isLocked, modelMemberByMemberNameValue5);
            }
            else {
                bool modelIsLocked = model._isLocked;
                result += DeserializeMember(data, memberName, ref modelIsLocked);
                model._isLocked = modelIsLocked;
            }
            // This is the last member read. By the end, result holds every message gathered from
            // Id onward, and it is returned even if an earlier member failed.
            memberName = data.ContainsKey("5") ? "5" : "_cachedPlayerLevel";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName6 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType6 = System.Type.GetType(actualTypeName6);
                object modelMemberByMemberNameValue6 = null;
                result += DeserializeMember(data, memberName, actualType6, out modelMemberByMemberNameValue6);
                model._cachedPlayerLevel = Cast<long>(model._cachedPlayerLevel, modelMemberByMemberNameValue6);
            }
            else {
                long modelCachedPlayerLevel = model._cachedPlayerLevel;
                result += DeserializeMember(data, memberName, ref modelCachedPlayerLevel);
                model._cachedPlayerLevel = modelCachedPlayerLevel;
            }
            return result;
        }
        
        /// <summary>
        /// Both data and storageType are ignored, and a new slot is always built with the
        /// parameterless constructor. DoDeserialize therefore starts from the constructor's values,
        /// and those values seed each local copy before its member is read.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Missions.Generation.PickupMissionSlot();
        }
    }
}
