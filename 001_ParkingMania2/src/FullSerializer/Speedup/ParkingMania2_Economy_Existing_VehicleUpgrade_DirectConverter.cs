/*
 * Converts a VehicleUpgrade to and from FullSerializer data through a direct converter.
 * DoSerialize stores eight members under numeric keys. DoDeserialize restores them, falling back
 * to member-name keys when a numeric key is absent, and resolving a "$type" entry when the stored
 * value names its own type. The object being filled comes from CreateInstance, and each member
 * read starts from that object's current value.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup
{
    /// <summary>
    /// The key numbering used in both directions: "0" UpgradeType, "1" IsLocked, "3" CarId, "4"
    /// UpgradeId, "5" _isEnabled, "6" _selectedColorIndex, "7" _isShowed, "8" Id. No member uses
    /// "2".
    /// </summary>
    public class ParkingMania2_Economy_Existing_VehicleUpgrade_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.VehicleUpgrade>
    {
        /// <summary>
        /// Adds VehicleUpgrade to the AOT compilation manager whenever an instance of this
        /// converter is created.
        /// </summary>
        public ParkingMania2_Economy_Existing_VehicleUpgrade_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.VehicleUpgrade));    
        }

        /// <summary>
        /// Each SerializeMember outcome is added into result, so all eight members are attempted
        /// even if one fails. The dictionary gets one entry per key.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.VehicleUpgrade model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // UpgradeType is written under "0", and the reader looks for "0" before falling back
            // to "UpgradeType".
            result += SerializeMember(serialized, "0", model.UpgradeType);
            result += SerializeMember(serialized, "1", model.IsLocked);
            result += SerializeMember(serialized, "3", model.CarId);
            result += SerializeMember(serialized, "4", model.UpgradeId);
            result += SerializeMember(serialized, "5", model._isEnabled);
            // "_selectedColorIndex" is an int stored under "6". DoDeserialize reads it back with
            // the same key.
            result += SerializeMember(serialized, "6", model._selectedColorIndex);
            result += SerializeMember(serialized, "7", model._isShowed);
            result += SerializeMember(serialized, "8", model.Id);

            return result;
        }

        /// <summary>
        /// Id is read first with a direct typed call. The other seven members each go through the
        /// same pattern: pick the numeric or name key, check for a "$type" wrapper, then read and
        /// assign. Because nothing returns early, a failed member still lets the following ones be
        /// read, and all outcomes end up in result.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.VehicleUpgrade model)
        {
            var result = fsResult.Success;
            string storageKey = null;
            // Example: data saved as {"8": ..., "0": ...} gives key "8". Older name-keyed data
            // with no "8" gives "Id".
            storageKey = data.ContainsKey("8") ? "8" : "Id";
            // The local is a copy of the model's current Id. It is passed by ref and then written
            // back to the model.
            var id__Result = model.Id;
            result += DeserializeMember(data, storageKey, ref id__Result);
            model.Id = id__Result;
            storageKey = data.ContainsKey("0") ? "0" : "UpgradeType";
            // Enters the recorded-type path only when the stored value is a dictionary with a
            // "$type" entry. Anything else, including a plain enum value, uses the typed read in
            // the else branch.
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                // The type used for the read is taken from the stored "$type" string, not from the
                // member's declaration.
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // The object read for the recorded type goes through Cast, with the current value,
                // and is then converted to the UpgradeType enum.
                model.UpgradeType = (ParkingMania2.Economy.Existing.UpgradeType)Cast(model.UpgradeType, output);
                
            }
            else
            {
                var upgradeType__Result = model.UpgradeType;
                result += DeserializeMember(data, storageKey, ref upgradeType__Result);
                model.UpgradeType = upgradeType__Result;
            }
            storageKey = data.ContainsKey("1") ? "1" : "IsLocked";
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
            // CarId is stored under "3", not "2", so the lookup falls back to "CarId" only when
            // "3" is absent.
            storageKey = data.ContainsKey("3") ? "3" : "CarId";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model.CarId = (System.String)Cast(model.CarId, output);
                
            }
            else
            {
                var carId__Result = model.CarId;
                result += DeserializeMember(data, storageKey, ref carId__Result);
                model.CarId = carId__Result;
            }
            storageKey = data.ContainsKey("4") ? "4" : "UpgradeId";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model.UpgradeId = (System.String)Cast(model.UpgradeId, output);
                
            }
            else
            {
                // Typed read of the string UpgradeId into a local that starts as the model's
                // current value.
                var upgradeId__Result = model.UpgradeId;
                result += DeserializeMember(data, storageKey, ref upgradeId__Result);
                model.UpgradeId = upgradeId__Result;
            }
            storageKey = data.ContainsKey("5") ? "5" : "_isEnabled";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model._isEnabled = (System.Boolean)Cast(model._isEnabled, output);
                
            }
            else
            {
                var _isEnabled__Result = model._isEnabled;
                result += DeserializeMember(data, storageKey, ref _isEnabled__Result);
                model._isEnabled = _isEnabled__Result;
            }
            storageKey = data.ContainsKey("6") ? "6" : "_selectedColorIndex";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // The value read as the recorded type is converted to int for
                // "_selectedColorIndex".
                model._selectedColorIndex = (System.Int32)Cast(model._selectedColorIndex, output);
                
            }
            else
            {
                var _selectedColorIndex__Result = model._selectedColorIndex;
                result += DeserializeMember(data, storageKey, ref _selectedColorIndex__Result);
                model._selectedColorIndex = _selectedColorIndex__Result;
            }
            storageKey = data.ContainsKey("7") ? "7" : "_isShowed";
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

            // Returns the combined outcome of all eight member reads.
            return result;
        }

        /// <summary>
        /// Returns a new VehicleUpgrade from its parameterless constructor and ignores both
        /// arguments. That instance is what DoDeserialize receives by ref and fills.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ParkingMania2.Economy.Existing.VehicleUpgrade();    
        }
    }

}
