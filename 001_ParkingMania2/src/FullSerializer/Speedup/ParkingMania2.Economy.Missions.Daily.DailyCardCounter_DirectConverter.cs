/*
 * Converts a DailyCardCounter to and from a FullSerializer member dictionary. DoSerialize writes
 * RequiredCount, CompletedCount, Card, VehicleKind and Id under keys "0" to "4". DoDeserialize
 * restores Id first and the others in key order, accepting either short keys or member names. Card
 * is declared as the ICard interface, so the "$type" path is what lets a concrete card class
 * stored in the data be rebuilt as that class.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;
using PM2 = ParkingMania2;
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Missions_Daily_DailyCardCounter_DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Missions.Daily.DailyCardCounter> {
        public ParkingMania2_Economy_Missions_Daily_DailyCardCounter_DirectConverter() {
            // Registers DailyCardCounter with the AOT compilation manager whenever a converter
            // instance is created.
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Missions.Daily.DailyCardCounter));
        }
        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Missions.Daily.DailyCardCounter model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember<System.Int32>(serialized, "0", model.RequiredCount);
            result += SerializeMember<System.Int32>(serialized, "1", model.CompletedCount);
            // Card is serialized under its declared interface type ICard, so the concrete type
            // recorded in the data comes from FullSerializer's handling of that member.
            result += SerializeMember<global::ParkingMania2.Economy.Cards.ICard>(serialized, "2", model.Card);
            result += SerializeMember<global::ParkingMania2.Economy.Existing.VehicleKind>(serialized, "3", model.VehicleKind);
            result += SerializeMember<System.String>(serialized, "4", model.Id);
            return result;
        }
        /// <summary>
        /// Each member starts from the model's current value and is written back after its read;
        /// results are summed with no early exit.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Missions.Daily.DailyCardCounter model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // Id is stored under "4" but is restored first, from "4" or "Id".
            memberName = data.ContainsKey("4") ? "4" : "Id";
            {
                global::System.String instance = model.Id;
                result += DeserializeMember(data, memberName, ref instance);
                model.Id = instance;
            }
            // RequiredCount is read from "0" or "RequiredCount". An Int32 member accepts only
            // System.Int32 as its "$type".
            memberName = data.ContainsKey("0") ? "0" : "RequiredCount";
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
            // CompletedCount is read from "1" or "CompletedCount" on the same two paths.
            memberName = data.ContainsKey("1") ? "1" : "CompletedCount";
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
            // Card is read from "2" or "Card".
            memberName = data.ContainsKey("2") ? "2" : "Card";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 // A stored "$type" naming a class that implements ICard is kept and used to build
                 // the card. An unknown name, or a class that does not implement ICard, falls back
                 // to the interface type ICard itself.
                 if (reflectedType == null || !typeof(global::ParkingMania2.Economy.Cards.ICard).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::ParkingMania2.Economy.Cards.ICard);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 // Cast turns the untyped instance back into an ICard for assignment, receiving
                 // the previous card as well.
                 model.Card = Cast<global::ParkingMania2.Economy.Cards.ICard>(model.Card, instance);
            } else {
                global::ParkingMania2.Economy.Cards.ICard instance = model.Card;
                result += DeserializeMember(data, memberName, ref instance);
                model.Card = instance;
            }
            // VehicleKind is read from "3" or "VehicleKind"; any other "$type" falls back to
            // VehicleKind.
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
            // Returns the combined result of the five member reads.
            return result;
        }
        public override object CreateInstance(fsData data, Type storageType) {
            // Returns a new DailyCardCounter through its parameterless constructor, ignoring data
            // and storageType.
            return new global::ParkingMania2.Economy.Missions.Daily.DailyCardCounter();
        }
    }
}
