/*
 * Converts CameraSettings to and from FullSerializer data, storing _cameraMode and _cameraType
 * under their own field names and reading them back the same way, with "$type"-tagged values built
 * as the type they name.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Speedup;
using ParkingMania2;
using ParkingMania2.Settings;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Settings_CameraSettings_DirectConverter : fsDirectConverter<CameraSettings>
    {
        public ParkingMania2_Settings_CameraSettings_DirectConverter()
        {
            // Registers CameraSettings with FullSerializer's AOT compilation manager whenever this
            // converter is constructed.
            fsAotCompilationManager.AddAotCompilation(typeof(CameraSettings));
        }

        protected override fsResult DoSerialize(CameraSettings model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // The keys are literal field names; changing one of these strings without changing the
            // matching string in DoDeserialize would stop stored values from being found.
            result += SerializeMember(serialized, "_cameraMode", model._cameraMode);
            result += SerializeMember(serialized, "_cameraType", model._cameraType);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CameraSettings model)
        {
            var result = fsResult.Success;
            
            string memberName;

            // Both arms of the ternary give "_cameraMode", so there is no fallback key and
            // memberName is always the field name.
            memberName = data.ContainsKey("_cameraMode") ? "_cameraMode" : "_cameraMode";
            // A bool stored as a plain JSON value is not a dictionary, so it takes the else
            // branch; ContainsKey is tested first so that an absent key never reaches the indexer.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._cameraMode = Cast<bool>(model._cameraMode, value);
            }
            else
            {
                // The current field seeds the ref argument, and whatever DeserializeMember leaves
                // in it is assigned back.
                var value = model._cameraMode;
                result += DeserializeMember(data, memberName, ref value);
                model._cameraMode = value;
            }
            
            memberName = data.ContainsKey("_cameraType") ? "_cameraType" : "_cameraType";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model._cameraType = Cast<EnumCameraType>(model._cameraType, value);
            }
            else
            {
                var value = model._cameraType;
                result += DeserializeMember(data, memberName, ref value);
                model._cameraType = value;
            }

            // Both members are attempted regardless of the outcome of the first, and their results
            // are merged.
            return result;
        }

        public override object CreateInstance(fsData data, Type storageType)
        {
            // Ignores its arguments and returns a default-constructed CameraSettings for
            // DoDeserialize to fill.
            return new CameraSettings();
        }
    }
}
