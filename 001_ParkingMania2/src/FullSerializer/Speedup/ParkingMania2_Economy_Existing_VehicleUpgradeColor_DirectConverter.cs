/*
 * Converts a VehicleUpgradeColor to and from FullSerializer data with a direct converter.
 * DoSerialize writes four members under numeric keys "0" to "3". DoDeserialize reads Id directly
 * and the other three through a key choice that falls back to the member name, resolving a "$type"
 * wrapper when the stored value has one. CreateInstance provides the blank object that
 * DoDeserialize fills.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup
{
    /// <summary>
    /// The key for each member is fixed on both sides: "0" IsLocked, "1" Index, "2" Id, "3"
    /// _isShowed.
    /// </summary>
    public class ParkingMania2_Economy_Existing_VehicleUpgradeColor_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.VehicleUpgradeColor>
    {
        /// <summary>
        /// Registers VehicleUpgradeColor with the AOT compilation manager each time the converter
        /// is constructed.
        /// </summary>
        public ParkingMania2_Economy_Existing_VehicleUpgradeColor_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.VehicleUpgradeColor));    
        }

        /// <summary>
        /// Every write contributes to result, and none ends the method early. The reader finds
        /// values by key, so the order of writes does not affect reading.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.VehicleUpgradeColor model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.IsLocked);
            result += SerializeMember(serialized, "3", model._isShowed);
            result += SerializeMember(serialized, "1", model.Index);
            result += SerializeMember(serialized, "2", model.Id);

            return result;
        }

        /// <summary>
        /// Reads Id first, then IsLocked, _isShowed and Index, in that order. Each of the last
        /// three either resolves the type named by "$type" or does a typed read into a local copied
        /// from the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.VehicleUpgradeColor model)
        {
            var result = fsResult.Success;
            string storageKey = null;
            // With numeric data the key is "2". With name-keyed data such as {"Id": ...} it is
            // "Id".
            storageKey = data.ContainsKey("2") ? "2" : "Id";
            var id__Result = model.Id;
            result += DeserializeMember(data, storageKey, ref id__Result);
            model.Id = id__Result;
            storageKey = data.ContainsKey("0") ? "0" : "IsLocked";
            // Only a dictionary value containing "$type" takes this path. A stored bool such as
            // false does not.
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model.IsLocked = (System.Boolean)Cast(model.IsLocked, output);
                
            }
            else
            {
                var isLocked__Result = model.IsLocked;
                result += DeserializeMember(data, storageKey, ref isLocked__Result);
                model.IsLocked = isLocked__Result;
            }
            // "_isShowed" uses "3" even though it is the second member read, because the keys
            // match DoSerialize, not the read order.
            storageKey = data.ContainsKey("3") ? "3" : "_isShowed";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model._isShowed = (System.Boolean)Cast(model._isShowed, output);
                
            }
            else
            {
                var _isShowed__Result = model._isShowed;
                result += DeserializeMember(data, storageKey, ref _isShowed__Result);
                model._isShowed = _isShowed__Result;
            }
            storageKey = data.ContainsKey("1") ? "1" : "Index";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // The value produced for the recorded type is converted to an int through Cast
                // before assignment.
                model.Index = (System.Int32)Cast(model.Index, output);
                
            }
            else
            {
                var index__Result = model.Index;
                result += DeserializeMember(data, storageKey, ref index__Result);
                model.Index = index__Result;
            }

            // result holds the combined outcome of all four member reads.
            return result;
        }

        /// <summary>
        /// Always returns a fresh VehicleUpgradeColor regardless of the data or storageType passed
        /// in. The deserializer then fills that instance through the ref parameter.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ParkingMania2.Economy.Existing.VehicleUpgradeColor();    
        }
    }

}
