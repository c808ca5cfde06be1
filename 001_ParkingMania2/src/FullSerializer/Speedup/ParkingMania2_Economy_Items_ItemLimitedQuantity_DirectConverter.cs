/*
 * Converts an ItemLimitedQuantity to and from FullSerializer data with a direct converter. It
 * stores MaxQuantity, ItemType, Quantity and Id under keys "0" to "3". DoDeserialize reads Id
 * first, then each other member under its numeric key or member name, handling a "$type" wrapper
 * when one is present. CreateInstance supplies the blank object that is filled.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup
{
    /// <summary>
    /// The numbering here is "0" MaxQuantity, "1" ItemType, "2" Quantity, "3" Id. This differs from
    /// the ItemQuantity converter, where "0" is ItemType and "1" is Quantity, so each converter
    /// reads only data laid out with its own keys.
    /// </summary>
    public class ParkingMania2_Economy_Items_ItemLimitedQuantity_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Items.ItemLimitedQuantity>
    {
        /// <summary>
        /// Registers ItemLimitedQuantity with the AOT compilation manager whenever the converter is
        /// constructed.
        /// </summary>
        public ParkingMania2_Economy_Items_ItemLimitedQuantity_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Items.ItemLimitedQuantity));    
        }

        /// <summary>
        /// All four writes are attempted, and each result is added into the returned fsResult.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Items.ItemLimitedQuantity model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.MaxQuantity);
            result += SerializeMember(serialized, "1", model.ItemType);
            result += SerializeMember(serialized, "2", model.Quantity);
            result += SerializeMember(serialized, "3", model.Id);

            return result;
        }

        /// <summary>
        /// Reads Id first, then MaxQuantity, ItemType and Quantity. Each read starts from the
        /// model's current value and contributes to result.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Items.ItemLimitedQuantity model)
        {
            var result = fsResult.Success;
            string storageKey = null;
            // Takes "3" for numeric-keyed data, or "Id" for data stored with member names.
            storageKey = data.ContainsKey("3") ? "3" : "Id";
            var id__Result = model.Id;
            result += DeserializeMember(data, storageKey, ref id__Result);
            model.Id = id__Result;
            storageKey = data.ContainsKey("0") ? "0" : "MaxQuantity";
            // The recorded-type path applies only to a dictionary value containing "$type". A
            // plain stored number uses the else branch.
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // MaxQuantity is a long. The object read as the recorded type is converted to
                // Int64 through Cast.
                model.MaxQuantity = (System.Int64)Cast(model.MaxQuantity, output);
                
            }
            else
            {
                var maxQuantity__Result = model.MaxQuantity;
                result += DeserializeMember(data, storageKey, ref maxQuantity__Result);
                model.MaxQuantity = maxQuantity__Result;
            }
            storageKey = data.ContainsKey("1") ? "1" : "ItemType";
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
            storageKey = data.ContainsKey("2") ? "2" : "Quantity";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // Quantity, like MaxQuantity, is converted to Int64 after a recorded-type read.
                model.Quantity = (System.Int64)Cast(model.Quantity, output);
                
            }
            else
            {
                var quantity__Result = model.Quantity;
                result += DeserializeMember(data, storageKey, ref quantity__Result);
                model.Quantity = quantity__Result;
            }

            // The returned fsResult combines the four member reads.
            return result;
        }

        /// <summary>
        /// Returns a new ItemLimitedQuantity and ignores the data and storageType arguments.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ParkingMania2.Economy.Items.ItemLimitedQuantity();    
        }
    }

}
