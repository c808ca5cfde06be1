/*
 * Converts a ProductionItem to and from a FullSerializer member dictionary, including the
 * underscore-named fields _productionPerHour, _currentProduceTime and _productionTimePerCount
 * alongside MaxQuantity, ItemType, Quantity and Id. DoSerialize writes them under keys "0" to "6"
 * in that order. DoDeserialize reads Id ("6") first and then the rest in key order, taking either
 * the number or the member name. Each non-Id member goes through the "$type" check and then one of
 * the two deserialization paths, and all results are summed.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;
using PM2 = ParkingMania2;
namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Items_ProductionItem_DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Items.ProductionItem> {
        public ParkingMania2_Economy_Items_ProductionItem_DirectConverter() {
            // Registers ProductionItem with the AOT compilation manager on each construction.
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Items.ProductionItem));
        }
        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Items.ProductionItem model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // The three Single fields take keys "0" to "2". Renumbering them would make existing
            // data load into the wrong field.
            result += SerializeMember<System.Single>(serialized, "0", model._productionPerHour);
            result += SerializeMember<System.Single>(serialized, "1", model._currentProduceTime);
            result += SerializeMember<System.Single>(serialized, "2", model._productionTimePerCount);
            result += SerializeMember<System.Int64>(serialized, "3", model.MaxQuantity);
            result += SerializeMember<global::ParkingMania2.Economy.Items.ItemType>(serialized, "4", model.ItemType);
            result += SerializeMember<System.Int64>(serialized, "5", model.Quantity);
            // Id is written last, under "6", although DoDeserialize reads it first.
            result += SerializeMember<System.String>(serialized, "6", model.Id);
            return result;
        }
        /// <summary>
        /// Members are assigned one by one as they are read. An early failure does not stop later
        /// members, so the model can end up partly updated.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Items.ProductionItem model) {
            fsResult result = fsResult.Success;
            string memberName = null;
            // Example: data holding "Id" but no "6" reads Id from "Id"; data holding "6" reads
            // from "6" and ignores any "Id" entry.
            memberName = data.ContainsKey("6") ? "6" : "Id";
            {
                global::System.String instance = model.Id;
                result += DeserializeMember(data, memberName, ref instance);
                model.Id = instance;
            }
            // _productionPerHour is read from "0" or "_productionPerHour".
            memberName = data.ContainsKey("0") ? "0" : "_productionPerHour";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 // For a Single member only Single itself is assignable. A "$type" of
                 // System.Double or System.Int32 falls back to Single.
                 if (reflectedType == null || !typeof(global::System.Single).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.Single);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model._productionPerHour = Cast<global::System.Single>(model._productionPerHour, instance);
            } else {
                global::System.Single instance = model._productionPerHour;
                result += DeserializeMember(data, memberName, ref instance);
                model._productionPerHour = instance;
            }
            // _currentProduceTime is read from "1" or its field name, on the same two paths.
            memberName = data.ContainsKey("1") ? "1" : "_currentProduceTime";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::System.Single).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.Single);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model._currentProduceTime = Cast<global::System.Single>(model._currentProduceTime, instance);
            } else {
                global::System.Single instance = model._currentProduceTime;
                result += DeserializeMember(data, memberName, ref instance);
                model._currentProduceTime = instance;
            }
            // _productionTimePerCount is read from "2" or its field name.
            memberName = data.ContainsKey("2") ? "2" : "_productionTimePerCount";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::System.Single).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.Single);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model._productionTimePerCount = Cast<global::System.Single>(model._productionTimePerCount, instance);
            } else {
                global::System.Single instance = model._productionTimePerCount;
                result += DeserializeMember(data, memberName, ref instance);
                model._productionTimePerCount = instance;
            }
            // MaxQuantity is read before Quantity. Both are Int64, and neither value is compared
            // with the other here.
            memberName = data.ContainsKey("3") ? "3" : "MaxQuantity";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 if (reflectedType == null || !typeof(global::System.Int64).IsAssignableFrom(reflectedType)) {
                     reflectedType = typeof(global::System.Int64);
                 }
                 object instance = null;
                 result += DeserializeMember(data, memberName, reflectedType, out instance);
                 model.MaxQuantity = Cast<global::System.Int64>(model.MaxQuantity, instance);
            } else {
                global::System.Int64 instance = model.MaxQuantity;
                result += DeserializeMember(data, memberName, ref instance);
                model.MaxQuantity = instance;
            }
            // ItemType is read from "4" or "ItemType". A "$type" naming any other type falls back
            // to ItemType.
            memberName = data.ContainsKey("4") ? "4" : "ItemType";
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
            // Quantity is read last from "5" or "Quantity".
            memberName = data.ContainsKey("5") ? "5" : "Quantity";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                 string reflectedTypeName = data[memberName].AsDictionary["$type"].AsString;
                 var reflectedType = Type.GetType(reflectedTypeName);
                 // Example: "$type" "System.Int64" resolves and passes the check; "System.Int32"
                 // resolves but fails it, so Int64 is used either way.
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
            // Returns the combined result of all seven member reads.
            return result;
        }
        public override object CreateInstance(fsData data, Type storageType) {
            // Returns a new ProductionItem through its parameterless constructor, ignoring both
            // arguments.
            return new global::ParkingMania2.Economy.Items.ProductionItem();
        }
    }
}
