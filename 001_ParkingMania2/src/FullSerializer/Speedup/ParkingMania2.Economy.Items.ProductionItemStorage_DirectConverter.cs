/*
 * Converts a ProductionItemStorage to and from a FullSerializer member dictionary. The Items
 * dictionary of ProductionItem values, keyed by ItemType, is written under "0" and Id under "1".
 * DoDeserialize restores Id first, then Items, accepting either the short keys or the member
 * names. The ProductionItem values inside Items are handled by FullSerializer's converter for that
 * type, not here.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;
using PM2 = ParkingMania2;
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Items_ProductionItemStorage_DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Items.ProductionItemStorage> {
        public ParkingMania2_Economy_Items_ProductionItemStorage_DirectConverter() {
            // Registers ProductionItemStorage with the AOT compilation manager whenever a
            // converter is built.
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Items.ProductionItemStorage));
        }
        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Items.ProductionItemStorage model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // Items and Id are written in this order, and the key numbers are what DoDeserialize
            // and stored data rely on.
            result += SerializeMember<System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ProductionItem>>(serialized, "0", model.Items);
            result += SerializeMember<System.String>(serialized, "1", model.Id);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Items.ProductionItemStorage model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // Unlike the generic storage converters, Id here falls back to the name "Id" when key
            // "1" is absent.
            memberName = data.ContainsKey("1") ? "1" : "Id";
            {
                global::System.String instance = model.Id;
                result += DeserializeMember(data, memberName, ref instance);
                model.Id = instance;
            }
            memberName = data.ContainsKey("0") ? "0" : "Items";
            // The "$type" path applies only when the stored Items value is an object that has a
            // "$type" entry.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ProductionItem>).IsAssignableFrom(reflectedType)) {
                     // A "$type" that names an unrelated or unresolvable type is replaced by
                     // Dictionary<ItemType, ProductionItem>.
                     reflectedType = typeof(System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ProductionItem>);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.Items = Cast<System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ProductionItem>>(model.Items, instance);
            } else {
                System.Collections.Generic.Dictionary<global::ParkingMania2.Economy.Items.ItemType, global::ParkingMania2.Economy.Items.ProductionItem> instance = model.Items;
                result += DeserializeMember(data, memberName, ref instance);
                model.Items = instance;
            }
            // Returns the combined result of the two reads.
            return result;
        }
        public override object CreateInstance(fsData data, Type storageType) {
            // Ignores both arguments and returns a new ProductionItemStorage through its
            // parameterless constructor.
            return new global::ParkingMania2.Economy.Items.ProductionItemStorage();
        }
    }
}
