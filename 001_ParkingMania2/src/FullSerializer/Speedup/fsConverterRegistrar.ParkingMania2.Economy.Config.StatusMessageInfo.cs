/*
 * Converts StatusMessageInfo objects to and from FullSerializer dictionaries using three member
 * entries. DoSerialize writes message_kind, level and message_type under "0", "1" and "2".
 * DoDeserialize reads each one back from either its short key or its full name, following a
 * "$type" entry when one is present. CreateInstance supplies the object DoDeserialize fills, and
 * each member's result is added to the returned total.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Config_StatusMessageInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.StatusMessageInfo> {
        /// <summary>
        /// Constructing the converter registers StatusMessageInfo with fsAotCompilationManager and
        /// does nothing else.
        /// </summary>
        public ParkingMania2_Economy_Config_StatusMessageInfo_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.StatusMessageInfo));
        }

        /// <summary>
        /// With three members, the keys are simply "0" to "2" in declaration order here. Swapping
        /// two lines would swap those members' stored positions.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Config.StatusMessageInfo model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.message_kind);
            result += SerializeMember(serialized, "1", model.level);
            result += SerializeMember(serialized, "2", model.message_type);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.StatusMessageInfo model) {
            var result = fsResult.Success;

            string memberName;
            // The short key "0" is preferred, and "message_kind" is tried only when "0" is absent.
            memberName = data.ContainsKey("0") ? "0" : "message_kind";
            // A typed entry is one that is a dictionary containing "$type". All other entries,
            // including plain values, take the ref path in the else branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.message_kind = Cast<System.String>(model.message_kind, resolvedValue);
            }
            else {
                var value = model.message_kind;
                result += DeserializeMember(data, memberName, ref value);
                model.message_kind = value;
            }
            // level is matched by "1" or "level" with the same typed-or-plain handling as the
            // other two members.
            memberName = data.ContainsKey("1") ? "1" : "level";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.level = Cast<System.String>(model.level, resolvedValue);
            }
            else {
                var value = model.level;
                result += DeserializeMember(data, memberName, ref value);
                model.level = value;
            }
            memberName = data.ContainsKey("2") ? "2" : "message_type";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.message_type = Cast<System.String>(model.message_type, resolvedValue);
            }
            else {
                var value = model.message_type;
                result += DeserializeMember(data, memberName, ref value);
                model.message_type = value;
            }

            return result;
        }

        /// <summary>
        /// Returns a default StatusMessageInfo and ignores both arguments.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Config.StatusMessageInfo();
        }
    }
}
