/*
 * Converts an ItemQuantityWorldObjectInfo to and from a FullSerializer member dictionary by hand
 * instead of by reflection. DoSerialize writes Id, ItemType, Quantity, Position and YRotation
 * under the short keys "0" to "4". DoDeserialize reads them back in the same order. For each
 * member it uses the short key when present and the member's name otherwise, so data written in
 * either key style loads. Each read goes down one of two paths: a polymorphic path when the stored
 * value is an object carrying "$type", and a direct typed path otherwise. CreateInstance supplies
 * the empty object that DoDeserialize then fills through its ref parameter.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;
using PM2 = ParkingMania2;
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Items_ItemQuantityWorldObjectInfo_DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Items.ItemQuantityWorldObjectInfo> {
        public ParkingMania2_Economy_Items_ItemQuantityWorldObjectInfo_DirectConverter() {
            // Registers the model type with FullSerializer's AOT compilation manager each time a
            // converter instance is built. The converter keeps no other state.
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Items.ItemQuantityWorldObjectInfo));
        }
        /// <summary>
        /// Every member result is added with += and there is no early return. A failure on one
        /// member is carried in the combined result, and the later members are still written.
        /// </summary>
        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Items.ItemQuantityWorldObjectInfo model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // The key numbers are the contract with DoDeserialize and with saved data. "0" must
            // stay Id, "1" ItemType and so on, or existing data will load into the wrong members.
            result += SerializeMember<System.String>(serialized, "0", model.Id);
            result += SerializeMember<global::ParkingMania2.Economy.Items.ItemType>(serialized, "1", model.ItemType);
            result += SerializeMember<System.Int64>(serialized, "2", model.Quantity);
            result += SerializeMember<global::ParkingMania2.Geometry.Primitives.Vector3g>(serialized, "3", model.Position);
            result += SerializeMember<System.Single>(serialized, "4", model.YRotation);
            return result;
        }
        /// <summary>
        /// Each member is seeded with the model's current value before it is read, so the instance
        /// coming from CreateInstance is updated in place rather than replaced.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Items.ItemQuantityWorldObjectInfo model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // Example: data {"0":"a1"} gives memberName "0", and data {"Id":"a1"} gives "Id". If
            // both keys are present, the short key wins.
            memberName = data.ContainsKey("0") ? "0" : "Id";
            // The polymorphic path is taken only when the stored value is a dictionary that holds
            // a "$type" entry. A plain string, a number, or an object without "$type" takes the
            // typed path in the else branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 // The named type is kept only if it resolves and is assignable to the declared
                 // member type; otherwise the declared type is used. Because String is sealed,
                 // only String itself passes this check.
                 if (reflectedType == null || !typeof(global::System.String).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.String);
                 }
                 object instance = null;
                 // Deserializes into an untyped object using the chosen type. Cast then converts
                 // it back to the member's static type, receiving the old value as well.
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.Id = Cast<global::System.String>(model.Id, instance);
            } else {
                // Typed path: the member is copied into a local, deserialized by ref starting from
                // that value, and then assigned back to the model.
                global::System.String instance = model.Id;
                result += DeserializeMember(data, memberName, ref instance);
                model.Id = instance;
            }
            memberName = data.ContainsKey("1") ? "1" : "ItemType";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::ParkingMania2.Economy.Items.ItemType).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::ParkingMania2.Economy.Items.ItemType);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.ItemType = Cast<global::ParkingMania2.Economy.Items.ItemType>(model.ItemType, instance);
            } else {
                global::ParkingMania2.Economy.Items.ItemType instance = model.ItemType;
                result += DeserializeMember(data, memberName, ref instance);
                model.ItemType = instance;
            }
            // For a value type the check admits only that exact type. Example: a stored "$type" of
            // System.Int32 is not assignable to Int64, so reflectedType falls back to Int64 and
            // Quantity is read as Int64.
            memberName = data.ContainsKey("2") ? "2" : "Quantity";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::System.Int64).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.Int64);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.Quantity = Cast<global::System.Int64>(model.Quantity, instance);
            } else {
                global::System.Int64 instance = model.Quantity;
                result += DeserializeMember(data, memberName, ref instance);
                model.Quantity = instance;
            }
            // Position uses the same two paths with Vector3g as the declared type. A "$type"
            // naming an unknown or unrelated type falls back to Vector3g.
            memberName = data.ContainsKey("3") ? "3" : "Position";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::ParkingMania2.Geometry.Primitives.Vector3g).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::ParkingMania2.Geometry.Primitives.Vector3g);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.Position = Cast<global::ParkingMania2.Geometry.Primitives.Vector3g>(model.Position, instance);
            } else {
                global::ParkingMania2.Geometry.Primitives.Vector3g instance = model.Position;
                result += DeserializeMember(data, memberName, ref instance);
                model.Position = instance;
            }
            // YRotation is read last, from key "4" or "YRotation", as a Single.
            memberName = data.ContainsKey("4") ? "4" : "YRotation";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::System.Single).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.Single);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.YRotation = Cast<global::System.Single>(model.YRotation, instance);
            } else {
                global::System.Single instance = model.YRotation;
                result += DeserializeMember(data, memberName, ref instance);
                model.YRotation = instance;
            }
            // The model may already be partly filled even when this combined result reports a
            // failure, because every earlier member was assigned as it was read.
            return result;
        }
        public override object CreateInstance(fsData data, Type storageType) {
            // Ignores data and storageType and builds a fresh instance through the parameterless
            // constructor for DoDeserialize to fill.
            return new global::ParkingMania2.Economy.Items.ItemQuantityWorldObjectInfo();
        }
    }
}
