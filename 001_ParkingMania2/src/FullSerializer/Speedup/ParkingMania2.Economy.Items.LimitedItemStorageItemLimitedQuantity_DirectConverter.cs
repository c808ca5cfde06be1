/*
 * Converts a LimitedItemStorage<ItemLimitedQuantity> to and from a FullSerializer member
 * dictionary. The Items dictionary, keyed by ItemType, goes under "0" and Id goes under "1". On
 * read, Id is restored first from "1" and then Items from "0" or "Items". Items passes through the
 * "$type" check, so a compatible dictionary subclass named in the data is used, and any other name
 * falls back to the declared type.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;
using PM2 = ParkingMania2;
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Items_LimitedItemStorage_ParkingMania2_Economy_Items_ItemLimitedQuantity__DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Items.LimitedItemStorage<ParkingMania2.Economy.Items.ItemLimitedQuantity>> {
        public ParkingMania2_Economy_Items_LimitedItemStorage_ParkingMania2_Economy_Items_ItemLimitedQuantity__DirectConverter() {
            // Registers this closed generic type with the AOT compilation manager on each
            // construction.
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Items.LimitedItemStorage<ParkingMania2.Economy.Items.ItemLimitedQuantity>));
        }
        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Items.LimitedItemStorage<ParkingMania2.Economy.Items.ItemLimitedQuantity> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // The key numbers must match DoDeserialize: "0" is Items and "1" is Id.
            result += SerializeMember<System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ItemLimitedQuantity>>(serialized, "0", model.Items);
            result += SerializeMember<System.String>(serialized, "1", model.Id);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Items.LimitedItemStorage<ParkingMania2.Economy.Items.ItemLimitedQuantity> model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            {
                global::System.String instance = model.Id;
                // Id is read under "1" only, with no fallback to the name "Id".
                result += DeserializeMember(data, "1", ref instance);
                model.Id = instance;
            }
            // Example: name-keyed data {"Items":{...}} has no "0" entry, so memberName becomes
            // "Items".
            memberName = data.ContainsKey("0") ? "0" : "Items";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 // Only Dictionary<ItemType, ItemLimitedQuantity> or a type derived from it
                 // survives the check; anything else resolves to that Dictionary type.
                 if (reflectedType == null || !typeof(System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ItemLimitedQuantity>).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ItemLimitedQuantity>);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.Items = Cast<System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ItemLimitedQuantity>>(model.Items, instance);
            } else {
                // The current Items value seeds the read, and the local is then written back to
                // the model.
                System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ItemLimitedQuantity> instance = model.Items;
                result += DeserializeMember(data, memberName, ref instance);
                model.Items = instance;
            }
            // Combines the Id and Items results; Id is already assigned even if reading Items
            // fails.
            return result;
        }
        public override object CreateInstance(fsData data, Type storageType) {
            // Builds the storage through its parameterless constructor, ignoring data and
            // storageType.
            return new global::ParkingMania2.Economy.Items.LimitedItemStorage<global::ParkingMania2.Economy.Items.ItemLimitedQuantity>();
        }
    }
}
