/*
 * Converts a DailyFortuneWheel to and from a FullSerializer member dictionary, covering the fields
 * _passedTime and _availableCount plus Id. They are written under "0", "1" and "2" in that order.
 * DoDeserialize restores Id first, then the two fields, each taken from its short key or, failing
 * that, its name.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;
using PM2 = ParkingMania2;
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Missions_Daily_DailyFortuneWheel_DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Missions.Daily.DailyFortuneWheel> {
        public ParkingMania2_Economy_Missions_Daily_DailyFortuneWheel_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Missions.Daily.DailyFortuneWheel));
        }
        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Missions.Daily.DailyFortuneWheel model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // _passedTime is a Single and _availableCount an Int32. These types must match the
            // typed reads in DoDeserialize.
            result += SerializeMember<System.Single>(serialized, "0", model._passedTime);
            result += SerializeMember<System.Int32>(serialized, "1", model._availableCount);
            result += SerializeMember<System.String>(serialized, "2", model.Id);
            return result;
        }
        /// <summary>
        /// The model passed by ref is updated member by member, and each read's fsResult is added
        /// to the total.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Missions.Daily.DailyFortuneWheel model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // Example: with keys {"2":"w"} Id comes from "2"; with {"Id":"w"} it comes from "Id".
            memberName = data.ContainsKey("2") ? "2" : "Id";
            {
                global::System.String instance = model.Id;
                result += DeserializeMember(data, memberName, ref instance);
                model.Id = instance;
            }
            // _passedTime is read from "0" or "_passedTime".
            memberName = data.ContainsKey("0") ? "0" : "_passedTime";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 // Only System.Single passes the assignability check for this member, so any other
                 // "$type" is read as Single.
                 if (reflectedType == null || !typeof(global::System.Single).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.Single);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model._passedTime = Cast<global::System.Single>(model._passedTime, instance);
            } else {
                global::System.Single instance = model._passedTime;
                result += DeserializeMember(data, memberName, ref instance);
                model._passedTime = instance;
            }
            // _availableCount is read from "1" or "_availableCount". A "$type" other than
            // System.Int32 falls back to Int32.
            memberName = data.ContainsKey("1") ? "1" : "_availableCount";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::System.Int32).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.Int32);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model._availableCount = Cast<global::System.Int32>(model._availableCount, instance);
            } else {
                global::System.Int32 instance = model._availableCount;
                result += DeserializeMember(data, memberName, ref instance);
                model._availableCount = instance;
            }
            // Returns the combined result; Id is already assigned even when a later member fails.
            return result;
        }
        public override object CreateInstance(fsData data, Type storageType) {
            // Builds a new DailyFortuneWheel through its parameterless constructor, ignoring both
            // arguments.
            return new global::ParkingMania2.Economy.Missions.Daily.DailyFortuneWheel();
        }
    }
}
