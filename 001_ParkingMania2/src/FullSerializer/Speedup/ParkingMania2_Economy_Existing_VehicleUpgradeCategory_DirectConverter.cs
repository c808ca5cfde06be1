/*
 * Converts a VehicleUpgradeCategory to and from FullSerializer data with a direct converter,
 * reading and writing each member explicitly. DoSerialize writes eight members under short numeric
 * keys. DoDeserialize reads them back one by one, taking the numeric key when the data has it and
 * the member name otherwise, so data stored with name keys can still be read. A member whose
 * stored value is an object carrying a "$type" entry is read as that recorded type and then
 * converted back to the member's declared type. CreateInstance supplies the empty object that
 * DoDeserialize fills through its ref parameter.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup
{
    /// <summary>
    /// The numeric keys below are the stored format and must match between DoSerialize and
    /// DoDeserialize. Renumbering a key leaves data saved under the old number unread, because the
    /// fallback lookup uses the member name, not the old number.
    /// </summary>
    public class ParkingMania2_Economy_Existing_VehicleUpgradeCategory_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.VehicleUpgradeCategory>
    {
        /// <summary>
        /// Registers the model type with the AOT compilation manager every time this converter is
        /// constructed.
        /// </summary>
        public ParkingMania2_Economy_Existing_VehicleUpgradeCategory_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.VehicleUpgradeCategory));
        }

        /// <summary>
        /// Each member's outcome is added into one fsResult with +=, so a failing member does not
        /// stop the later ones from being written. Keys are decimal digit strings, and the reader
        /// looks each one up by name, so the order of these calls does not matter to it.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.VehicleUpgradeCategory model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.IsLocked);
            result += SerializeMember(serialized, "1", model.UpgradeType);
            result += SerializeMember(serialized, "2", model.CarId);
            // The numbering skips from "2" to "4". The reader looks up "4" for this member too, so
            // both sides agree.
            result += SerializeMember(serialized, "4", model._enabledUpgrade);
            result += SerializeMember(serialized, "5", model.Upgrades);
            result += SerializeMember(serialized, "6", model.UnlockLevel);
            // "_isUseRandom" is written under "8" before Id under "7". The keys, not the write
            // order, decide where each value ends up.
            result += SerializeMember(serialized, "8", model._isUseRandom);
            result += SerializeMember(serialized, "7", model.Id);

            return result;
        }

        /// <summary>
        /// Reads Id first with a plain typed call. Each remaining member then follows the same
        /// steps: choose the key, check the stored value for a "$type" wrapper, and deserialize
        /// into a local seeded with the model's current value before writing it back. A member
        /// missing under both keys is still passed to DeserializeMember, and the outcome is folded
        /// into result rather than ending the method.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.VehicleUpgradeCategory model)
        {
            var result = fsResult.Success;
            string storageKey = null;
            // Prefers the numeric key. For name-keyed data such as {"Id": ..., "IsLocked": ...}
            // with no "7", the lookup falls back to "Id".
            storageKey = data.ContainsKey("7") ? "7" : "Id";
            // The local starts as the model's current Id. Passed by ref, it carries the existing
            // value into DeserializeMember, and whatever it holds afterwards is assigned back. Id
            // never goes through the "$type" check used for the other members.
            var id__Result = model.Id;
            result += DeserializeMember(data, storageKey, ref id__Result);
            model.Id = id__Result;
            storageKey = data.ContainsKey("0") ? "0" : "IsLocked";
            // The recorded-type path runs only when the stored value is a dictionary containing
            // "$type". A plain value such as true, stored under "0", goes to the else branch.
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                // The type comes from the data itself, not from the member's declaration, so the
                // read below produces whatever type was recorded.
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // The object read as the recorded type is passed to Cast together with the current
                // value, and the result is converted to bool, the member's declared type.
                model.IsLocked = (System.Boolean)Cast(model.IsLocked, output);
                
            }
            else
            {
                // Typed read for the usual case. Seeding the local from the model lets the ref
                // call start from the existing value.
                var isLocked__Result = model.IsLocked;
                result += DeserializeMember(data, storageKey, ref isLocked__Result);
                model.IsLocked = isLocked__Result;
            }
            storageKey = data.ContainsKey("1") ? "1" : "UpgradeType";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model.UpgradeType = (ParkingMania2.Economy.Existing.UpgradeType)Cast(model.UpgradeType, output);    
            }
            else
            {
                var upgradeType__Result = model.UpgradeType;
                result += DeserializeMember(data, storageKey, ref upgradeType__Result);
                model.UpgradeType = upgradeType__Result;
            }
            storageKey = data.ContainsKey("2") ? "2" : "CarId";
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
            storageKey = data.ContainsKey("4") ? "4" : "_enabledUpgrade";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // "_enabledUpgrade" holds a VehicleUpgrade object, so its stored value is itself a
                // dictionary of that type's members. The "$type" check tells a recorded-type
                // wrapper apart from that plain dictionary.
                model._enabledUpgrade = (ParkingMania2.Economy.Existing.VehicleUpgrade)Cast(model._enabledUpgrade, output);    
            }
            else
            {
                var _enabledUpgrade__Result = model._enabledUpgrade;
                result += DeserializeMember(data, storageKey, ref _enabledUpgrade__Result);
                model._enabledUpgrade = _enabledUpgrade__Result;
            }
            storageKey = data.ContainsKey("5") ? "5" : "Upgrades";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // Upgrades is a List of VehicleUpgrade. When "$type" is present, the recorded
                // collection type is read first and then cast to this list type.
                model.Upgrades = (System.Collections.Generic.List<ParkingMania2.Economy.Existing.VehicleUpgrade>)Cast(model.Upgrades, output);    
            }
            else
            {
                var upgrades__Result = model.Upgrades;
                result += DeserializeMember(data, storageKey, ref upgrades__Result);
                model.Upgrades = upgrades__Result;
            }
            storageKey = data.ContainsKey("6") ? "6" : "UnlockLevel";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model.UnlockLevel = (System.Int32)Cast(model.UnlockLevel, output);    
            }
            else
            {
                var unlockLevel__Result = model.UnlockLevel;
                result += DeserializeMember(data, storageKey, ref unlockLevel__Result);
                model.UnlockLevel = unlockLevel__Result;
            }
            storageKey = data.ContainsKey("8") ? "8" : "_isUseRandom";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model._isUseRandom = (System.Boolean)Cast(model._isUseRandom, output);    
            }
            else
            {
                var _isUseRandom__Result = model._isUseRandom;
                result += DeserializeMember(data, storageKey, ref _isUseRandom__Result);
                model._isUseRandom = _isUseRandom__Result;
            }

            // The combined result reflects every member read, including failures from members that
            // came after an earlier failure.
            return result;
        }

        /// <summary>
        /// Ignores both the data and storageType and returns a new VehicleUpgradeCategory from its
        /// parameterless constructor. DoDeserialize then fills this object in place, so constructor
        /// defaults remain for any member the reads leave unchanged.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ParkingMania2.Economy.Existing.VehicleUpgradeCategory();    
        }
    }

}
