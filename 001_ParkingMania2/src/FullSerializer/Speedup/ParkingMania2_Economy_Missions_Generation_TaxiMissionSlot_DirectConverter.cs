/*
 * Serializes and deserializes TaxiMissionSlot with hand-written member access on top of
 * fsDirectConverter. Seven members map to the keys "0" to "6". On reading, the member name serves
 * as the key whenever the numeric key is absent. Any member whose stored form is a dictionary with
 * "$type" is rebuilt as the named runtime type and converted back with Cast. CreateInstance
 * provides the blank object, which DoDeserialize updates through its ref parameter.
 */
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Missions_Generation_TaxiMissionSlot_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.Generation.TaxiMissionSlot> {
        /// <summary>
        /// Creating the converter registers TaxiMissionSlot with fsAotCompilationManager.
        /// </summary>
        public ParkingMania2_Economy_Missions_Generation_TaxiMissionSlot_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Missions.Generation.TaxiMissionSlot));
        }
        
        /// <summary>
        /// The output dictionary receives one entry per member. The key, not the member name, is
        /// what identifies the value when it is read back.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.Generation.TaxiMissionSlot model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.LifeTime);
            result += SerializeMember(serialized, "1", model.Offset);
            result += SerializeMember(serialized, "2", model.Delay);
            // Mission is written through the interface-typed property, so the stored form is
            // whatever SerializeMember produces for the object held there.
            result += SerializeMember(serialized, "3", model.Mission);
            result += SerializeMember(serialized, "4", model._isLocked);
            result += SerializeMember(serialized, "5", model._cachedPlayerLevel);
            result += SerializeMember(serialized, "6", model.Id);
            return result;
        }
        
        /// <summary>
        /// Id is restored before the timing values, the mission, the lock flag and the cached
        /// level, which are then read in key order "0" to "5". Example: for data {"6": "t9", "0":
        /// 12.0, "Offset": 3.0}, Id becomes "t9", LifeTime becomes 12.0 from "0", and Offset
        /// becomes 3.0 through the name fallback.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.Generation.TaxiMissionSlot model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // The fallback to "Id" lets data that was written with member names as keys still
            // load.
            memberName = data.ContainsKey("6") ? "6" : "Id";
            string modelId = model.Id;
            result += DeserializeMember(data, memberName, ref modelId);
            model.Id = modelId;
            // From here on, each member is first checked for a dictionary value that carries a
            // "$type" entry.
            memberName = data.ContainsKey("0") ? "0" : "LifeTime";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                // The type name is taken from the "$type" entry of the member's own dictionary,
                // not from the top-level data.
                string actualTypeName = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType = System.Type.GetType(actualTypeName);
                object modelMemberByMemberNameValue = null;
                result += DeserializeMember(data, memberName, actualType, out modelMemberByMemberNameValue);
                // The deserialized object is passed to Cast together with the current LifeTime,
                // and the result is stored as the new LifeTime.
                model.LifeTime = Cast<float>(model.LifeTime, modelMemberByMemberNameValue);
            }
            else {
                // The local starts from the current LifeTime, so DeserializeMember works on that
                // value and its result is copied back afterwards.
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
            // For the IMission member, the "$type" branch is the path that lets different concrete
            // mission classes come back from the same key.
            memberName = data.ContainsKey("3") ? "3" : "Mission";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName4 = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualType4 = System.Type.GetType(actualTypeName4);
                object modelMemberByMemberNameValue4 = null;
                result += DeserializeMember(data, memberName, actualType4, out modelMemberByMemberNameValue4);
                // Cast hands back an IMission built from the runtime-typed object, and that value
                // replaces the slot's current mission.
                model.Mission = Cast<ParkingMania2.Economy.Missions.IMission>(model.Mission, modelMemberByMemberNameValue4);
            }
            else {
                ParkingMania2.Economy.Missions.IMission modelMission = model.Mission;
                result += DeserializeMember(data, memberName, ref modelMission);
                model.Mission = modelMission;
            }
            // The lock flag is read as bool. It uses the key "4" or, failing that, the field name
            // "_isLocked".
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
            // The last member read is the long _cachedPlayerLevel, which uses key "5" or the field
            // name as a fallback.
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
            // Failures from any member are already merged into result by the time it is returned.
            return result;
        }
        
        /// <summary>
        /// The data is not inspected here, so every deserialized slot starts from a parameterless
        /// TaxiMissionSlot.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Missions.Generation.TaxiMissionSlot();
        }
    }
}
