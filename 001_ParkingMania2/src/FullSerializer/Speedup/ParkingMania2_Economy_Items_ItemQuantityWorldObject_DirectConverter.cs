/*
 * Converts an ItemQuantityWorldObject to and from FullSerializer data with a direct converter. The
 * object's position, angle, item quantity, vehicle slot, detach timing, owner and Id are stored
 * under keys "0" to "7". DoDeserialize reads Id first, then every other member under its numeric
 * key or member name. When a stored value is an object with "$type", it is read as the recorded
 * type and converted to the member's declared type. CreateInstance supplies the object that these
 * reads fill in place.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup
{
    /// <summary>
    /// Keys: "0" Position, "1" Angle, "2" ItemQuantity, "3" VehicleSlot, "4" _detachedTime, "5"
    /// DetachTimeLimit, "6" _owner, "7" Id. Both methods use the same numbering.
    /// </summary>
    public class ParkingMania2_Economy_Items_ItemQuantityWorldObject_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Items.ItemQuantityWorldObject>
    {
        /// <summary>
        /// Registers ItemQuantityWorldObject with the AOT compilation manager each time the
        /// converter is created.
        /// </summary>
        public ParkingMania2_Economy_Items_ItemQuantityWorldObject_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Items.ItemQuantityWorldObject));    
        }

        /// <summary>
        /// Writes all eight members, adding each outcome into one fsResult, so a failure in one
        /// member does not skip the rest.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Items.ItemQuantityWorldObject model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.Position);
            result += SerializeMember(serialized, "1", model.Angle);
            // The nested ItemQuantity is written as a single member, and its own fields go
            // wherever its converter puts them.
            result += SerializeMember(serialized, "2", model.ItemQuantity);
            result += SerializeMember(serialized, "3", model.VehicleSlot);
            result += SerializeMember(serialized, "4", model._detachedTime);
            result += SerializeMember(serialized, "5", model.DetachTimeLimit);
            // "_owner" is stored under "6". Its declared type is the IItemQuantityHolder
            // interface.
            result += SerializeMember(serialized, "6", model._owner);
            result += SerializeMember(serialized, "7", model.Id);

            return result;
        }

        /// <summary>
        /// Id comes first through a plain typed read. The other seven members follow in key order
        /// "0" to "6", each choosing its key, checking for "$type", and assigning the read value
        /// back to the model. Every outcome is added into result, and none stops the sequence.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Items.ItemQuantityWorldObject model)
        {
            var result = fsResult.Success;
            string storageKey = null;
            // "7" for numeric-keyed data, otherwise the name key "Id".
            storageKey = data.ContainsKey("7") ? "7" : "Id";
            // The local copies the current Id so the ref read starts from the existing value, and
            // it is written back afterwards.
            var id__Result = model.Id;
            result += DeserializeMember(data, storageKey, ref id__Result);
            model.Id = id__Result;
            storageKey = data.ContainsKey("0") ? "0" : "Position";
            // Only a stored dictionary containing "$type" takes this path. A Position stored as a
            // plain object of its fields goes to the typed read.
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // The value read as the recorded type is converted to Vector3g, the declared type
                // of Position.
                model.Position = (ParkingMania2.Geometry.Primitives.Vector3g)Cast(model.Position, output);
                
            }
            else
            {
                var position__Result = model.Position;
                result += DeserializeMember(data, storageKey, ref position__Result);
                model.Position = position__Result;
            }
            storageKey = data.ContainsKey("1") ? "1" : "Angle";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // Angle is a float, so the recorded-type result is converted to Single.
                model.Angle = (System.Single)Cast(model.Angle, output);
                
            }
            else
            {
                var angle__Result = model.Angle;
                result += DeserializeMember(data, storageKey, ref angle__Result);
                model.Angle = angle__Result;
            }
            storageKey = data.ContainsKey("2") ? "2" : "ItemQuantity";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // ItemQuantity is a nested object. A "$type" entry inside its stored dictionary
                // sends it through this recorded-type read instead of the typed one.
                model.ItemQuantity = (ParkingMania2.Economy.Items.ItemQuantity)Cast(model.ItemQuantity, output);
                
            }
            else
            {
                var itemQuantity__Result = model.ItemQuantity;
                result += DeserializeMember(data, storageKey, ref itemQuantity__Result);
                model.ItemQuantity = itemQuantity__Result;
            }
            storageKey = data.ContainsKey("3") ? "3" : "VehicleSlot";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model.VehicleSlot = (System.Int32)Cast(model.VehicleSlot, output);
                
            }
            else
            {
                var vehicleSlot__Result = model.VehicleSlot;
                result += DeserializeMember(data, storageKey, ref vehicleSlot__Result);
                model.VehicleSlot = vehicleSlot__Result;
            }
            storageKey = data.ContainsKey("4") ? "4" : "_detachedTime";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // "_detachedTime" and DetachTimeLimit are both floats and are read the same way,
                // under "4" and "5".
                model._detachedTime = (System.Single)Cast(model._detachedTime, output);
                
            }
            else
            {
                var _detachedTime__Result = model._detachedTime;
                result += DeserializeMember(data, storageKey, ref _detachedTime__Result);
                model._detachedTime = _detachedTime__Result;
            }
            storageKey = data.ContainsKey("5") ? "5" : "DetachTimeLimit";
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                model.DetachTimeLimit = (System.Single)Cast(model.DetachTimeLimit, output);
                
            }
            else
            {
                var detachTimeLimit__Result = model.DetachTimeLimit;
                result += DeserializeMember(data, storageKey, ref detachTimeLimit__Result);
                model.DetachTimeLimit = detachTimeLimit__Result;
            }
            storageKey = data.ContainsKey("6") ? "6" : "_owner";
            // _owner is declared as an interface type. Here, the "$type" entry in the stored value
            // is what names the concrete type to read.
            if (data.ContainsKey(storageKey) && (data[storageKey].IsDictionary && data[storageKey].AsDictionary.ContainsKey("$type")))
            {
                var typeName = data[storageKey].AsDictionary["$type"].AsString;
                var t = Type.GetType(typeName);
                

                object output = null;
                result += DeserializeMember(data, storageKey, t, out output);
                // The object read for the recorded type is cast to IItemQuantityHolder before
                // assignment.
                model._owner = (ParkingMania2.Economy.Items.IItemQuantityHolder)Cast(model._owner, output);
                
            }
            else
            {
                // Without "$type", the read uses the interface-typed local seeded with the current
                // owner reference.
                var _owner__Result = model._owner;
                result += DeserializeMember(data, storageKey, ref _owner__Result);
                model._owner = _owner__Result;
            }

            // result combines all eight member reads.
            return result;
        }

        /// <summary>
        /// Returns a new ItemQuantityWorldObject and ignores both arguments. DoDeserialize then
        /// fills it by ref.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ParkingMania2.Economy.Items.ItemQuantityWorldObject();    
        }
    }

}
