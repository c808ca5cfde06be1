/*
 * Converts a DailyMissionCounter to and from a FullSerializer member dictionary. DoSerialize
 * writes MissionType, RequiredCount, CompletedCount, VehicleKind and Id under keys "0" to "4".
 * DoDeserialize restores Id first and then the remaining members in key order, using the short key
 * when present and the member name otherwise. Every non-Id member is checked for a "$type" entry
 * and read either as the named compatible type or as its declared type.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;
using PM2 = ParkingMania2;
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Missions_Daily_DailyMissionCounter_DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Missions.Daily.DailyMissionCounter> {
        public ParkingMania2_Economy_Missions_Daily_DailyMissionCounter_DirectConverter() {
            // Registers DailyMissionCounter with the AOT compilation manager on each construction.
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Missions.Daily.DailyMissionCounter));
        }
        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Missions.Daily.DailyMissionCounter model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // The key order here differs from DailyCardCounter: key "0" is MissionType, so counts
            // sit one key later.
            result += SerializeMember<global::ParkingMania2.Economy.Missions.FreerideMissionType>(serialized, "0", model.MissionType);
            result += SerializeMember<System.Int32>(serialized, "1", model.RequiredCount);
            result += SerializeMember<System.Int32>(serialized, "2", model.CompletedCount);
            result += SerializeMember<global::ParkingMania2.Economy.Existing.VehicleKind>(serialized, "3", model.VehicleKind);
            result += SerializeMember<System.String>(serialized, "4", model.Id);
            return result;
        }
        /// <summary>
        /// Members are read in a fixed order, seeded from the model, and written back one at a
        /// time, so an early failure still leaves later members updated.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Missions.Daily.DailyMissionCounter model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // Id is restored first, from "4" or "Id".
            memberName = data.ContainsKey("4") ? "4" : "Id";
            {
                global::System.String instance = model.Id;
                result += DeserializeMember(data, memberName, ref instance);
                model.Id = instance;
            }
            // MissionType is read from "0" or "MissionType".
            memberName = data.ContainsKey("0") ? "0" : "MissionType";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 // Any "$type" other than FreerideMissionType itself fails the check and falls
                 // back to FreerideMissionType.
                 if (reflectedType == null || !typeof(global::ParkingMania2.Economy.Missions.FreerideMissionType).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::ParkingMania2.Economy.Missions.FreerideMissionType);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.MissionType = Cast<global::ParkingMania2.Economy.Missions.FreerideMissionType>(model.MissionType, instance);
            } else {
                global::ParkingMania2.Economy.Missions.FreerideMissionType instance = model.MissionType;
                result += DeserializeMember(data, memberName, ref instance);
                model.MissionType = instance;
            }
            // RequiredCount is read from "1" or "RequiredCount" as an Int32.
            memberName = data.ContainsKey("1") ? "1" : "RequiredCount";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::System.Int32).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.Int32);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.RequiredCount = Cast<global::System.Int32>(model.RequiredCount, instance);
            } else {
                global::System.Int32 instance = model.RequiredCount;
                result += DeserializeMember(data, memberName, ref instance);
                model.RequiredCount = instance;
            }
            // CompletedCount is read from "2" or "CompletedCount". Its value is not checked
            // against RequiredCount here.
            memberName = data.ContainsKey("2") ? "2" : "CompletedCount";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::System.Int32).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.Int32);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.CompletedCount = Cast<global::System.Int32>(model.CompletedCount, instance);
            } else {
                global::System.Int32 instance = model.CompletedCount;
                result += DeserializeMember(data, memberName, ref instance);
                model.CompletedCount = instance;
            }
            // VehicleKind is read from "3" or "VehicleKind".
            memberName = data.ContainsKey("3") ? "3" : "VehicleKind";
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
            // Returns the sum of the five member results.
            return result;
        }
        public override object CreateInstance(fsData data, Type storageType) {
            // Returns a new DailyMissionCounter through its parameterless constructor, ignoring
            // data and storageType.
            return new global::ParkingMania2.Economy.Missions.Daily.DailyMissionCounter();
        }
    }
}
