/*
 * Converts a ConversionRule to and from FullSerializer data with a direct converter. DoSerialize
 * writes the two item lists and Id under keys "0", "1" and "2". DoDeserialize reads Id first, then
 * each list under its numeric key or its member name. A list stored with a "$type" entry is read
 * as the recorded type and cast to a List of ItemQuantity. CreateInstance hands over the empty
 * rule that DoDeserialize fills.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup
{
    /// <summary>
    /// Keys: "0" ItemsForConversion, "1" ResultItems, "2" Id. These must stay the same in both
    /// methods.
    /// </summary>
    public class ParkingMania2_Economy_Items_ConversionRule_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Items.ConversionRule>
    {
        /// <summary>
        /// Registers ConversionRule with the AOT compilation manager on every construction of the
        /// converter.
        /// </summary>
        public ParkingMania2_Economy_Items_ConversionRule_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Items.ConversionRule));    
        }

        /// <summary>
        /// Both lists and the Id are written, and their results are summed into one fsResult.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Items.ConversionRule model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.ItemsForConversion);
            result += SerializeMember(serialized, "1", model.ResultItems);
            result += SerializeMember(serialized, "2", model.Id);

            return result;
        }

        /// <summary>
        /// Reads Id, then ItemsForConversion, then ResultItems. Each read contributes to result,
        /// and none stops the method.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Items.ConversionRule model)
        {
            var result = fsResult.Success;
            string storageKey = null;
            // Uses "2" when present, otherwise the name key "Id" used by name-keyed data.
            storageKey = data.ContainsKey("2") ? "2" : "Id";
            var id__Result = model.Id;
            result += DeserializeMember(data, storageKey, ref id__Result);
            model.Id = id__Result;
            storageKey = data.ContainsKey("0") ? "0" : "ItemsForConversion";
            // A list wrapped in an object with "$type" takes the recorded-type path. A plain
            // stored array goes to the typed read in the else branch.
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model.ItemsForConversion = (System.Collections.Generic.List<ParkingMania2.Economy.Items.ItemQuantity>)Cast(model.ItemsForConversion, output);
                
            }
            else
            {
                // The local starts as the model's current list reference and is assigned back
                // after the ref read.
                var itemsForConversion__Result = model.ItemsForConversion;
                result += DeserializeMember(data, storageKey, ref itemsForConversion__Result);
                model.ItemsForConversion = itemsForConversion__Result;
            }
            storageKey = data.ContainsKey("1") ? "1" : "ResultItems";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // The value read as the recorded type is cast to List of ItemQuantity before being
                // stored in ResultItems.
                model.ResultItems = (System.Collections.Generic.List<ParkingMania2.Economy.Items.ItemQuantity>)Cast(model.ResultItems, output);
                
            }
            else
            {
                var resultItems__Result = model.ResultItems;
                result += DeserializeMember(data, storageKey, ref resultItems__Result);
                model.ResultItems = resultItems__Result;
            }

            return result;
        }

        /// <summary>
        /// Returns a new ConversionRule without looking at the data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ParkingMania2.Economy.Items.ConversionRule();    
        }
    }

}
