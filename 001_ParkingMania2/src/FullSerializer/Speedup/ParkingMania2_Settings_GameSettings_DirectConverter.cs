/*
 * Converts GameSettings to and from FullSerializer data, storing fourteen fields under their own
 * names. There are eight bool toggles, an int graphics quality, a LanguageCode locale, a string
 * save suffix and three nested settings objects. ControlVehicleSettings and CameraSettings, two of
 * the nested types, have their own direct converters above. DoDeserialize reads the fields in the
 * order they are written. Each field either builds the type named by a "$type" entry and passes
 * the result through Cast, or deserializes into a copy of the field's current value. Every field's
 * fsResult is merged into one result, and CreateInstance provides the GameSettings that gets
 * filled.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Speedup;
using ParkingMania2;
using ParkingMania2.Settings;
using ParkingMania2.LocalizationSystem;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Settings_GameSettings_DirectConverter : fsDirectConverter<GameSettings>
    {
        public ParkingMania2_Settings_GameSettings_DirectConverter()
        {
            // Registers GameSettings with FullSerializer's AOT compilation manager each time this
            // converter is constructed.
            fsAotCompilationManager.AddAotCompilation(typeof(GameSettings));
        }

        protected override fsResult DoSerialize(GameSettings model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // The keys are the literal field names, matched exactly by DoDeserialize; a string
            // changed here but not there would leave that field unread.
            result += SerializeMember(serialized, "_completeMissionByClick", model._completeMissionByClick);
            result += SerializeMember(serialized, "_vehicleDamageEnabled", model._vehicleDamageEnabled);
            result += SerializeMember(serialized, "_loadConfigOnStartEnabled", model._loadConfigOnStartEnabled);
            result += SerializeMember(serialized, "_trafficEnabled", model._trafficEnabled);
            result += SerializeMember(serialized, "_musicEnabled", model._musicEnabled);
            result += SerializeMember(serialized, "_soundEnabled", model._soundEnabled);
            result += SerializeMember(serialized, "_vibroEnabled", model._vibroEnabled);
            result += SerializeMember(serialized, "_halfResolutionEnabled", model._halfResolutionEnabled);
            // _graphicsQuality is written as whatever int the model holds; no range is enforced
            // here or when reading it back.
            result += SerializeMember(serialized, "_graphicsQuality", model._graphicsQuality);
            // The nested settings objects go through the same SerializeMember call as the scalar
            // fields, each stored under one key as a single value.
            result += SerializeMember(serialized, "_controlVehicleSettings", model._controlVehicleSettings);
            result += SerializeMember(serialized, "_locale", model._locale);
            // _saveSuffix is written as whatever string the model holds, including an empty one.
            result += SerializeMember(serialized, "_saveSuffix", model._saveSuffix);
            result += SerializeMember(serialized, "_cameraSettings", model._cameraSettings);
            result += SerializeMember(serialized, "_shaderSettings", model._shaderSettings);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GameSettings model)
        {
            var result = fsResult.Success;
            
            string memberName;

            // Both arms of the ternary give "_completeMissionByClick", so memberName is always the
            // field name and there is no fallback key.
            memberName = data.ContainsKey("_completeMissionByClick") ? "_completeMissionByClick" : "_completeMissionByClick";
            // ContainsKey is tested first so that an absent key never reaches the indexer; a bool
            // stored as a plain value is not a dictionary and takes the else branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                // Type.GetType returns null when it cannot resolve the name, and that null is
                // passed to DeserializeMember as it is.
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                // Cast receives both the current field and the deserialized object; its result is
                // stored back.
                model._completeMissionByClick = Cast<bool>(model._completeMissionByClick, value);
            }
            else
            {
                // The current field seeds the ref argument, so the value DeserializeMember leaves
                // there is what gets assigned.
                var value = model._completeMissionByClick;
                result += DeserializeMember(data, memberName, ref value);
                model._completeMissionByClick = value;
            }
            
            // Each remaining block repeats this pattern for one field and touches only that field,
            // so the order of blocks does not change which value lands where.
            memberName = data.ContainsKey("_vehicleDamageEnabled") ? "_vehicleDamageEnabled" : "_vehicleDamageEnabled";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._vehicleDamageEnabled = Cast<bool>(model._vehicleDamageEnabled, value);
            }
            else
            {
                var value = model._vehicleDamageEnabled;
                result += DeserializeMember(data, memberName, ref value);
                model._vehicleDamageEnabled = value;
            }
            
            memberName = data.ContainsKey("_loadConfigOnStartEnabled") ? "_loadConfigOnStartEnabled" : "_loadConfigOnStartEnabled";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._loadConfigOnStartEnabled = Cast<bool>(model._loadConfigOnStartEnabled, value);
            }
            else
            {
                var value = model._loadConfigOnStartEnabled;
                result += DeserializeMember(data, memberName, ref value);
                model._loadConfigOnStartEnabled = value;
            }
            
            memberName = data.ContainsKey("_trafficEnabled") ? "_trafficEnabled" : "_trafficEnabled";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._trafficEnabled = Cast<bool>(model._trafficEnabled, value);
            }
            else
            {
                var value = model._trafficEnabled;
                result += DeserializeMember(data, memberName, ref value);
                model._trafficEnabled = value;
            }
            
            memberName = data.ContainsKey("_musicEnabled") ? "_musicEnabled" : "_musicEnabled";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._musicEnabled = Cast<bool>(model._musicEnabled, value);
            }
            else
            {
                var value = model._musicEnabled;
                result += DeserializeMember(data, memberName, ref value);
                model._musicEnabled = value;
            }
            
            memberName = data.ContainsKey("_soundEnabled") ? "_soundEnabled" : "_soundEnabled";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._soundEnabled = Cast<bool>(model._soundEnabled, value);
            }
            else
            {
                var value = model._soundEnabled;
                result += DeserializeMember(data, memberName, ref value);
                model._soundEnabled = value;
            }
            
            memberName = data.ContainsKey("_vibroEnabled") ? "_vibroEnabled" : "_vibroEnabled";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._vibroEnabled = Cast<bool>(model._vibroEnabled, value);
            }
            else
            {
                var value = model._vibroEnabled;
                result += DeserializeMember(data, memberName, ref value);
                model._vibroEnabled = value;
            }
            
            memberName = data.ContainsKey("_halfResolutionEnabled") ? "_halfResolutionEnabled" : "_halfResolutionEnabled";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._halfResolutionEnabled = Cast<bool>(model._halfResolutionEnabled, value);
            }
            else
            {
                var value = model._halfResolutionEnabled;
                result += DeserializeMember(data, memberName, ref value);
                model._halfResolutionEnabled = value;
            }
            
            // An int stored as a plain JSON number takes the else branch; nothing here checks that
            // the loaded quality level is within any range.
            memberName = data.ContainsKey("_graphicsQuality") ? "_graphicsQuality" : "_graphicsQuality";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._graphicsQuality = Cast<int>(model._graphicsQuality, value);
            }
            else
            {
                var value = model._graphicsQuality;
                result += DeserializeMember(data, memberName, ref value);
                model._graphicsQuality = value;
            }
            
            // For nested objects a stored dictionary can carry "$type", and that entry is what
            // sends this field through the branch that builds the named type.
            memberName = data.ContainsKey("_controlVehicleSettings") ? "_controlVehicleSettings" : "_controlVehicleSettings";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                // Cast receives both the existing _controlVehicleSettings and the object built
                // from the named type; its result replaces the field.
                model._controlVehicleSettings = Cast<ControlVehicleSettings>(model._controlVehicleSettings, value);
            }
            else
            {
                // Without a "$type" entry, the current nested object is the starting value handed
                // to DeserializeMember, and whatever comes back is written to the field.
                var value = model._controlVehicleSettings;
                result += DeserializeMember(data, memberName, ref value);
                model._controlVehicleSettings = value;
            }
            
            // The locale is read with the same pattern; its declared type is LanguageCode, which
            // is also the type Cast targets in the tagged branch.
            memberName = data.ContainsKey("_locale") ? "_locale" : "_locale";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._locale = Cast<LanguageCode>(model._locale, value);
            }
            else
            {
                var value = model._locale;
                result += DeserializeMember(data, memberName, ref value);
                model._locale = value;
            }
            
            // A string stored as a plain JSON string is not a dictionary, so _saveSuffix normally
            // takes the else branch.
            memberName = data.ContainsKey("_saveSuffix") ? "_saveSuffix" : "_saveSuffix";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._saveSuffix = Cast<string>(model._saveSuffix, value);
            }
            else
            {
                var value = model._saveSuffix;
                result += DeserializeMember(data, memberName, ref value);
                model._saveSuffix = value;
            }
            
            // The camera settings are nested like the control settings: the branch depends on
            // whether the stored value is an object carrying "$type".
            memberName = data.ContainsKey("_cameraSettings") ? "_cameraSettings" : "_cameraSettings";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                // Cast gets the existing _cameraSettings and the object built from the named type,
                // and its result is assigned to the field.
                model._cameraSettings = Cast<CameraSettings>(model._cameraSettings, value);
            }
            else
            {
                var value = model._cameraSettings;
                result += DeserializeMember(data, memberName, ref value);
                model._cameraSettings = value;
            }
            
            // _shaderSettings is the last field read, using the same pattern as the other two
            // nested objects.
            memberName = data.ContainsKey("_shaderSettings") ? "_shaderSettings" : "_shaderSettings";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                // Cast's result for the shader settings replaces the field, just as for the other
                // nested objects.
                model._shaderSettings = Cast<ShaderSettings>(model._shaderSettings, value);
            }
            else
            {
                var value = model._shaderSettings;
                result += DeserializeMember(data, memberName, ref value);
                model._shaderSettings = value;
            }

            // All fourteen fields are attempted with no early return, and their results are merged
            // into this single value.
            return result;
        }

        public override object CreateInstance(fsData data, Type storageType)
        {
            // Both arguments are ignored, so DoDeserialize always begins from a
            // default-constructed GameSettings, including whatever nested objects its constructor
            // sets up.
            return new GameSettings();
        }
    }
}
