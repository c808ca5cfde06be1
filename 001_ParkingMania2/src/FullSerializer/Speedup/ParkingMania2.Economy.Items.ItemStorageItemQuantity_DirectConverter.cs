/*
 * Converts an ItemStorage<ItemQuantity> to and from a FullSerializer member dictionary.
 * DoSerialize writes the Items dictionary, keyed by ItemType, under "0" and Id under "1".
 * DoDeserialize restores Id first and Items second, which is the reverse of the write order. Items
 * passes through the "$type" check before it is assigned, while Id is read directly as a string.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;
using PM2 = ParkingMania2;
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Items_ItemStorage_ParkingMania2_Economy_Items_ItemQuantity__DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Items.ItemStorage<ParkingMania2.Economy.Items.ItemQuantity>> {
        public ParkingMania2_Economy_Items_ItemStorage_ParkingMania2_Economy_Items_ItemQuantity__DirectConverter() {
            // Registers the closed generic storage type with the AOT compilation manager whenever
            // the converter is constructed.
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Items.ItemStorage<ParkingMania2.Economy.Items.ItemQuantity>));
        }
        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Items.ItemStorage<ParkingMania2.Economy.Items.ItemQuantity> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // Items is serialized as one whole member, so each ItemQuantity inside it goes through
            // whatever converter FullSerializer picks for that type.
            result += SerializeMember<System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ItemQuantity>>(serialized, "0", model.Items);
            result += SerializeMember<System.String>(serialized, "1", model.Id);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Items.ItemStorage<ParkingMania2.Economy.Items.ItemQuantity> model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            {
                global::System.String instance = model.Id;
                // Id is looked up under key "1" only, without the fallback to its name that Items
                // gets below.
                result += DeserializeMember(data, "1", ref instance);
                model.Id = instance;
            }
            // Items may be stored under "0" or, in name-keyed data, under "Items".
            memberName = data.ContainsKey("0") ? "0" : "Items";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 // A "$type" naming a class derived from Dictionary<ItemType, ItemQuantity> is
                 // kept. An unresolved or unrelated name falls back to the plain Dictionary type.
                 if (reflectedType == null || !typeof(System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ItemQuantity>).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ItemQuantity>);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.Items = Cast<System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ItemQuantity>>(model.Items, instance);
            } else {
                // The existing Items dictionary is passed in by ref, and whatever the local holds
                // afterwards replaces model.Items.
                System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ItemQuantity> instance = model.Items;
                result += DeserializeMember(data, memberName, ref instance);
                model.Items = instance;
            }
            return result;
        }
        public override object CreateInstance(fsData data, Type storageType) {
            // Builds the storage through its parameterless constructor, ignoring both arguments.
            return new global::ParkingMania2.Economy.Items.ItemStorage<global::ParkingMania2.Economy.Items.ItemQuantity>();
        }
    }
}
