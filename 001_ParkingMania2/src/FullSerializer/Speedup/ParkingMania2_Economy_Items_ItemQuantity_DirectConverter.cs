/*
 * Converts an ItemQuantity to and from FullSerializer data with a direct converter, storing
 * ItemType, Quantity and Id under keys "0", "1" and "2". DoDeserialize reads Id first, then the
 * other two under their numeric key or member name, handling a "$type" wrapper when present.
 * CreateInstance supplies the object being filled.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup
{
    /// <summary>
    /// Keys: "0" ItemType, "1" Quantity, "2" Id. They must match in both directions.
    /// </summary>
    public class ParkingMania2_Economy_Items_ItemQuantity_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Items.ItemQuantity>
    {
        /// <summary>
        /// Registers ItemQuantity with the AOT compilation manager each time the converter is
        /// constructed.
        /// </summary>
        public ParkingMania2_Economy_Items_ItemQuantity_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Items.ItemQuantity));    
        }

        /// <summary>
        /// All three writes are attempted, and their outcomes are added into result.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Items.ItemQuantity model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.ItemType);
            result += SerializeMember(serialized, "1", model.Quantity);
            result += SerializeMember(serialized, "2", model.Id);

            return result;
        }

        /// <summary>
        /// Reads Id, then ItemType, then Quantity. Each read starts from the model's current value
        /// and adds its outcome to result without ending the method.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Items.ItemQuantity model)
        {
            var result = fsResult.Success;
            string storageKey = null;
            // "2" for numeric-keyed data. For data such as {"Id": ..., "ItemType": ...,
            // "Quantity": ...}, it falls back to "Id".
            storageKey = data.ContainsKey("2") ? "2" : "Id";
            var id__Result = model.Id;
            result += DeserializeMember(data, storageKey, ref id__Result);
            model.Id = id__Result;
            storageKey = data.ContainsKey("0") ? "0" : "ItemType";
            // A plain stored enum value takes the else branch. Only a dictionary containing
            // "$type" is read as a recorded type.
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model.ItemType = (ParkingMania2.Economy.Items.ItemType)Cast(model.ItemType, output);
                
            }
            else
            {
                var itemType__Result = model.ItemType;
                result += DeserializeMember(data, storageKey, ref itemType__Result);
                model.ItemType = itemType__Result;
            }
            storageKey = data.ContainsKey("1") ? "1" : "Quantity";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // Quantity is a long, so the recorded-type result is converted to Int64.
                model.Quantity = (System.Int64)Cast(model.Quantity, output);
                
            }
            else
            {
                var quantity__Result = model.Quantity;
                result += DeserializeMember(data, storageKey, ref quantity__Result);
                model.Quantity = quantity__Result;
            }

            return result;
        }

        /// <summary>
        /// Returns a new ItemQuantity without reading the data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ParkingMania2.Economy.Items.ItemQuantity();    
        }
    }

}
