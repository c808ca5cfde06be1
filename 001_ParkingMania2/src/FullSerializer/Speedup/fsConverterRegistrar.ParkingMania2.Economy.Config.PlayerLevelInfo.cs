/*
 * Converts PlayerLevelInfo objects to and from FullSerializer data by reading and writing each of
 * the six members directly. DoSerialize stores the members under the short keys "0" to "5".
 * DoDeserialize reads them back and accepts either the short key or the member's full name.
 * CreateInstance supplies the empty object that DoDeserialize then fills through its ref
 * parameter. Each member step adds its fsResult into one running result, so a failing member does
 * not stop later members from being processed. The key DoSerialize gives a member must stay the
 * key DoDeserialize looks up for that same member.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Config_PlayerLevelInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.PlayerLevelInfo> {
        /// <summary>
        /// Each construction registers the model type with fsAotCompilationManager. No fields are
        /// set, so a converter keeps no state between calls.
        /// </summary>
        public ParkingMania2_Economy_Config_PlayerLevelInfo_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.PlayerLevelInfo));
        }

        /// <summary>
        /// Keys are positional: player_level goes under "0" and money_limit under "5". Moving or
        /// inserting a member changes which stored value a key refers to, so data saved earlier
        /// would load into the wrong member.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Config.PlayerLevelInfo model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.player_level);
            result += SerializeMember(serialized, "1", model.experience_count);
            result += SerializeMember(serialized, "2", model.suitcase_id);
            result += SerializeMember(serialized, "3", model.suitcase_type);
            result += SerializeMember(serialized, "4", model.suitcase_vehicle_kind);
            result += SerializeMember(serialized, "5", model.money_limit);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.PlayerLevelInfo model) {
            var result = fsResult.Success;

            string memberName;
            // The short key wins when both forms are present. For data holding only
            // "player_level", memberName becomes "player_level". When neither is present the full
            // name is kept, the containment check below fails, and the else branch runs.
            memberName = data.ContainsKey("0") ? "0" : "player_level";
            // An entry that is a dictionary with a "$type" field names its own type. That name is
            // resolved with Type.GetType, which returns null when no loaded type has it. The value
            // is deserialized as that type and handed to Cast<System.String> together with the
            // current member value.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.player_level = Cast<System.String>(model.player_level, resolvedValue);
            }
            else {
                // The current member value goes in by ref, and whatever DeserializeMember leaves
                // in it is written back to the model.
                var value = model.player_level;
                result += DeserializeMember(data, memberName, ref value);
                model.player_level = value;
            }
            memberName = data.ContainsKey("1") ? "1" : "experience_count";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.experience_count = Cast<System.String>(model.experience_count, resolvedValue);
            }
            else {
                var value = model.experience_count;
                result += DeserializeMember(data, memberName, ref value);
                model.experience_count = value;
            }
            memberName = data.ContainsKey("2") ? "2" : "suitcase_id";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.suitcase_id = Cast<System.String>(model.suitcase_id, resolvedValue);
            }
            else {
                var value = model.suitcase_id;
                result += DeserializeMember(data, memberName, ref value);
                model.suitcase_id = value;
            }
            memberName = data.ContainsKey("3") ? "3" : "suitcase_type";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.suitcase_type = Cast<System.String>(model.suitcase_type, resolvedValue);
            }
            else {
                var value = model.suitcase_type;
                result += DeserializeMember(data, memberName, ref value);
                model.suitcase_type = value;
            }
            memberName = data.ContainsKey("4") ? "4" : "suitcase_vehicle_kind";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.suitcase_vehicle_kind = Cast<System.String>(model.suitcase_vehicle_kind, resolvedValue);
            }
            else {
                var value = model.suitcase_vehicle_kind;
                result += DeserializeMember(data, memberName, ref value);
                model.suitcase_vehicle_kind = value;
            }
            memberName = data.ContainsKey("5") ? "5" : "money_limit";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.money_limit = Cast<System.String>(model.money_limit, resolvedValue);
            }
            else {
                var value = model.money_limit;
                result += DeserializeMember(data, memberName, ref value);
                model.money_limit = value;
            }

            return result;
        }

        /// <summary>
        /// Both arguments are ignored and a default-constructed object is returned, so every member
        /// value comes from DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Config.PlayerLevelInfo();
        }
    }
}
