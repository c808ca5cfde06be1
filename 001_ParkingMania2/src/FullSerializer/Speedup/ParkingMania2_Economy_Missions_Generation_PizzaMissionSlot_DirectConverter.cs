/*
 * Reads and writes PizzaMissionSlot through FullSerializer's direct-converter hooks, using fixed
 * member code instead of reflection. LifeTime, Offset, Delay, Mission, _isLocked,
 * _cachedPlayerLevel and Id are stored under the keys "0" to "6" in that order. On load, each key
 * falls back to the member's name when the numeric key is missing. CreateInstance builds the empty
 * slot that DoDeserialize then fills.
 */
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Missions_Generation_PizzaMissionSlot_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.Generation.PizzaMissionSlot> {
        /// <summary>
        /// The constructor reports PizzaMissionSlot to fsAotCompilationManager so the type is known
        /// to FullSerializer's ahead-of-time support.
        /// </summary>
        public ParkingMania2_Economy_Missions_Generation_PizzaMissionSlot_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Missions.Generation.PizzaMissionSlot));
        }
        
        /// <summary>
        /// Members are written in key order, and every SerializeMember outcome is folded into one
        /// fsResult, so the caller sees all member failures together rather than only the first.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.Generation.PizzaMissionSlot model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.LifeTime);
            result += SerializeMember(serialized, "1", model.Offset);
            result += SerializeMember(serialized, "2", model.Delay);
            result += SerializeMember(serialized, "3", model.Mission);
            // These two members are accessed as fields with underscore names, so their visibility
            // from this namespace is a compile-time requirement.
            result += SerializeMember(serialized, "4", model._isLocked);
            result += SerializeMember(serialized, "5", model._cachedPlayerLevel);
            // Id is the last member written here but the first member read in DoDeserialize.
            result += SerializeMember(serialized, "6", model.Id);
            return result;
        }
        
        /// <summary>
        /// Each member follows the same three steps: pick the key, check for "$type", then read
        /// with either the recorded type or the declared type. Example: if data has "4": true and
        /// no "5", _isLocked becomes true and the lookup for _cachedPlayerLevel falls back to the
        /// key "_cachedPlayerLevel".
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.Generation.PizzaMissionSlot model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // If both the numeric key and the name key exist, only the numeric key is read.
            memberName = data.ContainsKey("6") ? "6" : "Id";
            string modelId = model.Id;
            result += DeserializeMember(data, memberName, ref modelId);
            model.Id = modelId;
            // Choosing the key only decides which entry to look at. Whether that entry exists is
            // checked again in the condition below before the indexer is used.
            memberName = data.ContainsKey("0") ? "0" : "LifeTime";
            if ((data.ContainsKey(memberName) 
                        && (data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")))) {
                string actualTypeName = data[memberName].AsDictionary["$type"].AsString;
                // The type name comes straight from the stored data and is resolved by
                // Type.GetType at run time.
                System.Type actualType = System.Type.GetType(actualTypeName);
                object modelMemberByMemberNameValue = null;
                result += DeserializeMember(data, memberName, actualType, out modelMemberByMemberNameValue);
                // The value read as the recorded type is turned back into float by Cast, which
                // also receives the current LifeTime.
                model.LifeTime = Cast<float>(model.LifeTime, modelMemberByMemberNameValue);
            }
            else {
                // When no "$type" is present, the float is read directly into a local seeded from
                // the current LifeTime, because DeserializeMember needs a ref variable and a
                // property cannot supply one.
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
            // Mission is the interface-typed member, so stored data with "$type" decides which
            // concrete IMission class is built before Cast assigns it back.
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
            // _isLocked follows the same pattern as the float members, with bool as both the local
            // type and the Cast target.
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
            // _cachedPlayerLevel is read as a long on both paths, with the value cast to long when
            // the data carries "$type".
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
            // The accumulated result goes back to FullSerializer. Members after a failed one have
            // still been attempted.
            return result;
        }
        
        /// <summary>
        /// A new PizzaMissionSlot is returned no matter what the data contains, so any polymorphism
        /// applies only to the members handled above, never to the slot object itself.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Missions.Generation.PizzaMissionSlot();
        }
    }
}
