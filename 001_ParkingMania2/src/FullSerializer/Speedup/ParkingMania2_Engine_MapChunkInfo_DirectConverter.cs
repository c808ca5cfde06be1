/*
 * Converts a MapChunkInfo to and from fsData, using its field names "bounds" and "path" as keys.
 * DoSerialize writes the UnityEngine.Bounds value and the path string. DoDeserialize reads them
 * back in the same order into the object from CreateInstance. For each member, a stored value that
 * is a dictionary with "$type" is rebuilt as the type it names and then cast to the field's type;
 * any other stored value is read directly into a temp that is copied back. Failures are collected
 * in the returned fsResult rather than ending the read early.
 */
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Engine_MapChunkInfo_DirectConverter : fsDirectConverter<global::ParkingMania2.Engine.MapChunkInfo>
    {
        public ParkingMania2_Engine_MapChunkInfo_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Engine.MapChunkInfo));
        }

        protected override fsResult DoSerialize(global::ParkingMania2.Engine.MapChunkInfo model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;

            // Bounds is nested as a single member, so its internal layout is left to the
            // serializer's handling of UnityEngine.Bounds.
            result += this.SerializeMember(serialized, "bounds", model.bounds);
            result += this.SerializeMember(serialized, "path", model.path);

            return result;
        }



        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Engine.MapChunkInfo model)
        {
            fsResult result = fsResult.Success;

            string memberName = null;
            // Both outcomes of the conditional are "bounds", so the lookup key is the same either
            // way.
            memberName = !data.ContainsKey("bounds") ? "bounds" : "bounds";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_bounds_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_bounds_tempResult);
                model.bounds = this.Cast<UnityEngine.Bounds>(model.bounds, model_bounds_tempResult);
            }
            else
            {
                // UnityEngine.Bounds is a struct, so the temp is a copy, and the assignment back
                // is the step that actually updates model.bounds.
                UnityEngine.Bounds model_bounds_temp = model.bounds;
                result += this.DeserializeMember(data, memberName, ref model_bounds_temp);
                model.bounds = model_bounds_temp;
            }
            // path is read after bounds under its own name; a problem with bounds does not skip
            // this read.
            memberName = !data.ContainsKey("path") ? "path" : "path";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_path_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_path_tempResult);
                model.path = this.Cast<string>(model.path, model_path_tempResult);
            }
            else
            {
                string model_path_temp = model.path;
                result += this.DeserializeMember(data, memberName, ref model_path_temp);
                model.path = model_path_temp;
            }

            return result;
        }

        /// <summary>
        /// Returns a new MapChunkInfo regardless of the data, leaving DoDeserialize to set both
        /// fields.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new global::ParkingMania2.Engine.MapChunkInfo();
        }
    }
}
