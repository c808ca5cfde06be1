/*
 * Converts a DailyMissionElement to and from a FullSerializer member dictionary, with VehicleKind
 * under "0" and Id under "1". DoDeserialize restores Id from "1" first and then VehicleKind from
 * "0" or "VehicleKind". CreateInstance builds the object through reflection, so its constructor
 * need not be public.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;
using PM2 = ParkingMania2;
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Missions_Daily_DailyMissionElement_DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Missions.Daily.DailyMissionElement> {
        public ParkingMania2_Economy_Missions_Daily_DailyMissionElement_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Missions.Daily.DailyMissionElement));
        }
        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Missions.Daily.DailyMissionElement model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember<global::ParkingMania2.Economy.Existing.VehicleKind>(serialized, "0", model.VehicleKind);
            // Id goes under "1", the only key DoDeserialize reads it from.
            result += SerializeMember<System.String>(serialized, "1", model.Id);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Missions.Daily.DailyMissionElement model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            {
                global::System.String instance = model.Id;
                // Id has no fallback to the name "Id" here, so only key "1" is consulted.
                result += DeserializeMember(data, "1", ref instance);
                model.Id = instance;
            }
            // Example: name-keyed data {"VehicleKind":...} has no "0", so memberName becomes
            // "VehicleKind".
            memberName = data.ContainsKey("0") ? "0" : "VehicleKind";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::ParkingMania2.Economy.Existing.VehicleKind).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::ParkingMania2.Economy.Existing.VehicleKind);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.VehicleKind = Cast<global::ParkingMania2.Economy.Existing.VehicleKind>(model.VehicleKind, instance);
            } else {
                global::ParkingMania2.Economy.Existing.VehicleKind instance = model.VehicleKind;
                result += DeserializeMember(data, memberName, ref instance);
                model.VehicleKind = instance;
            }
            return result;
        }
        public override object CreateInstance(fsData data, Type storageType) {
            // Activator.CreateInstance with nonPublic set to true can call a non-public
            // parameterless constructor. The arguments are ignored.
            return Activator.CreateInstance(typeof(global::ParkingMania2.Economy.Missions.Daily.DailyMissionElement), true);
        }
    }
}
