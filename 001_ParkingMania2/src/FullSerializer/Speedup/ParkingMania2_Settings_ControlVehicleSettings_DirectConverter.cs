/*
 * Converts ControlVehicleSettings to and from FullSerializer data. It stores eight fields under
 * their own names: four enum fields (feature, vehicle type, throttle and wheel control types), two
 * bool toggles, a float accelerometer sensitivity and an int maximum wheel angle. DoDeserialize
 * reads the fields back in the same order. A value tagged with "$type" is built as the named type
 * and passed through Cast; any other value is deserialized into a copy of the current field. Every
 * field's fsResult is merged into the returned result. GameSettings holds one of these objects in
 * its _controlVehicleSettings field.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Speedup;
using ParkingMania2;
using ParkingMania2.Settings;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Settings_ControlVehicleSettings_DirectConverter : fsDirectConverter<ControlVehicleSettings>
    {
        public ParkingMania2_Settings_ControlVehicleSettings_DirectConverter()
        {
            // Registers ControlVehicleSettings with FullSerializer's AOT compilation manager each
            // time the converter is constructed.
            fsAotCompilationManager.AddAotCompilation(typeof(ControlVehicleSettings));
        }

        protected override fsResult DoSerialize(ControlVehicleSettings model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // Each field has its own key, so the write order does not affect which value goes
            // where; a new field needs both a line here and a matching block in DoDeserialize with
            // the identical key string.
            result += SerializeMember(serialized, "_feature", model._feature);
            result += SerializeMember(serialized, "_typeVehicle", model._typeVehicle);
            result += SerializeMember(serialized, "_typeControlThrottle", model._typeControlThrottle);
            result += SerializeMember(serialized, "_typeControlWheel", model._typeControlWheel);
            result += SerializeMember(serialized, "_accelerometerEnabled", model._accelerometerEnabled);
            result += SerializeMember(serialized, "_flipControlEnabled", model._flipControlEnabled);
            // Neither sensitivity nor the maximum angle is range-checked or clamped on write or
            // read; whatever the model holds is stored, and whatever the data holds is loaded.
            result += SerializeMember(serialized, "_accelerometerSensitivity", model._accelerometerSensitivity);
            result += SerializeMember(serialized, "_wheelRotateMaxAngle", model._wheelRotateMaxAngle);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ControlVehicleSettings model)
        {
            var result = fsResult.Success;
            
            string memberName;

            // Both arms of the ternary yield "_feature", so unlike the numbered-key converters
            // there is no fallback name.
            memberName = data.ContainsKey("_feature") ? "_feature" : "_feature";
            // ContainsKey comes first so that an absent key never reaches the indexer; an enum
            // stored as a plain value is not a dictionary and takes the else branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                // Type.GetType returns null for a type name it cannot resolve; that null is passed
                // on to DeserializeMember unchanged.
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                // Cast gets both the field's current value and the deserialized object, and its
                // result becomes the new field value.
                model._feature = Cast<EnumControlFeature>(model._feature, value);
            }
            else
            {
                // The current field seeds the ref argument, so whatever DeserializeMember leaves
                // there is written back.
                var value = model._feature;
                result += DeserializeMember(data, memberName, ref value);
                model._feature = value;
            }
            
            // Each following block repeats the same lookup, branch and write-back pattern for one
            // field, so the blocks are independent of each other.
            memberName = data.ContainsKey("_typeVehicle") ? "_typeVehicle" : "_typeVehicle";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._typeVehicle = Cast<EnumControlTypeVehicle>(model._typeVehicle, value);
            }
            else
            {
                var value = model._typeVehicle;
                result += DeserializeMember(data, memberName, ref value);
                model._typeVehicle = value;
            }
            
            memberName = data.ContainsKey("_typeControlThrottle") ? "_typeControlThrottle" : "_typeControlThrottle";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._typeControlThrottle = Cast<EnumControlTypeControlThrottle>(model._typeControlThrottle, value);
            }
            else
            {
                var value = model._typeControlThrottle;
                result += DeserializeMember(data, memberName, ref value);
                model._typeControlThrottle = value;
            }
            
            memberName = data.ContainsKey("_typeControlWheel") ? "_typeControlWheel" : "_typeControlWheel";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._typeControlWheel = Cast<EnumControlTypeControlWheel>(model._typeControlWheel, value);
            }
            else
            {
                var value = model._typeControlWheel;
                result += DeserializeMember(data, memberName, ref value);
                model._typeControlWheel = value;
            }
            
            // A bool written as a JSON boolean is not a dictionary, so this field normally takes
            // the else branch.
            memberName = data.ContainsKey("_accelerometerEnabled") ? "_accelerometerEnabled" : "_accelerometerEnabled";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._accelerometerEnabled = Cast<bool>(model._accelerometerEnabled, value);
            }
            else
            {
                var value = model._accelerometerEnabled;
                result += DeserializeMember(data, memberName, ref value);
                model._accelerometerEnabled = value;
            }
            
            memberName = data.ContainsKey("_flipControlEnabled") ? "_flipControlEnabled" : "_flipControlEnabled";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._flipControlEnabled = Cast<bool>(model._flipControlEnabled, value);
            }
            else
            {
                var value = model._flipControlEnabled;
                result += DeserializeMember(data, memberName, ref value);
                model._flipControlEnabled = value;
            }
            
            // The float field follows the same pattern; the "$type" branch reads into an object,
            // and only Cast turns that object into the float stored here.
            memberName = data.ContainsKey("_accelerometerSensitivity") ? "_accelerometerSensitivity" : "_accelerometerSensitivity";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._accelerometerSensitivity = Cast<float>(model._accelerometerSensitivity, value);
            }
            else
            {
                var value = model._accelerometerSensitivity;
                result += DeserializeMember(data, memberName, ref value);
                model._accelerometerSensitivity = value;
            }
            
            // _wheelRotateMaxAngle is an int; any value the data holds is loaded without a bounds
            // check.
            memberName = data.ContainsKey("_wheelRotateMaxAngle") ? "_wheelRotateMaxAngle" : "_wheelRotateMaxAngle";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                // As with the other fields, Cast turns the object built from the named type into
                // the int that is assigned here.
                model._wheelRotateMaxAngle = Cast<int>(model._wheelRotateMaxAngle, value);
            }
            else
            {
                var value = model._wheelRotateMaxAngle;
                result += DeserializeMember(data, memberName, ref value);
                model._wheelRotateMaxAngle = value;
            }

            // All eight fields are attempted in turn, and a problem in one does not stop the rest,
            // because results are only added up.
            return result;
        }

        public override object CreateInstance(fsData data, Type storageType)
        {
            // Ignores both arguments, so every load begins from a default-constructed
            // ControlVehicleSettings.
            return new ControlVehicleSettings();
        }
    }
}
