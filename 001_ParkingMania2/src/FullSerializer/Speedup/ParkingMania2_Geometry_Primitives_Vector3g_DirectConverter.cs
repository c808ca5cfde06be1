/*
 * Converts a Vector3g, three float members X, Y and Z, to and from fsData under the keys "0", "1"
 * and "2". DoSerialize writes X, Y and Z in order. DoDeserialize reads them in the same order into
 * the object from CreateInstance. For each member it prefers the numeric key and falls back to the
 * member's name, so data written either way loads. A stored value that is a dictionary with
 * "$type" is built as the named type and cast to float; otherwise it is read into a temp and
 * copied back. Every per-member fsResult is accumulated into the return value.
 */
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Geometry_Primitives_Vector3g_DirectConverter : fsDirectConverter<global::ParkingMania2.Geometry.Primitives.Vector3g>
    {
        public ParkingMania2_Geometry_Primitives_Vector3g_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Geometry.Primitives.Vector3g));
        }

        protected override fsResult DoSerialize(global::ParkingMania2.Geometry.Primitives.Vector3g model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;

            // Example: (1, 2, 3) is written as {"0": 1, "1": 2, "2": 3}.
            result += this.SerializeMember(serialized, "0", model.X);
            result += this.SerializeMember(serialized, "1", model.Y);
            result += this.SerializeMember(serialized, "2", model.Z);

            return result;
        }



        /// <summary>
        /// Because the model is passed by ref, the writes below are visible to the caller even when
        /// Vector3g is a struct.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Geometry.Primitives.Vector3g model)
        {
            fsResult result = fsResult.Success;

            string memberName = null;
            // If "0" is absent, for example with {"X": 1, "Y": 2, "Z": 3}, the lookup uses "X".
            memberName = !data.ContainsKey("0") ? "X" : "0";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_X_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_X_tempResult);
                model.X = this.Cast<float>(model.X, model_X_tempResult);
            }
            else
            {
                float model_X_temp = model.X;
                result += this.DeserializeMember(data, memberName, ref model_X_temp);
                model.X = model_X_temp;
            }
            // Here "1" means Y, while in the Circle2g converter the same key means Z.
            memberName = !data.ContainsKey("1") ? "Y" : "1";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_Y_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_Y_tempResult);
                model.Y = this.Cast<float>(model.Y, model_Y_tempResult);
            }
            else
            {
                float model_Y_temp = model.Y;
                result += this.DeserializeMember(data, memberName, ref model_Y_temp);
                model.Y = model_Y_temp;
            }
            // Z is read under "2", falling back to "Z".
            memberName = !data.ContainsKey("2") ? "Z" : "2";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_Z_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_Z_tempResult);
                model.Z = this.Cast<float>(model.Z, model_Z_tempResult);
            }
            else
            {
                // The temp is seeded with the current Z, so the field ends up holding whatever
                // DeserializeMember leaves in the temp.
                float model_Z_temp = model.Z;
                result += this.DeserializeMember(data, memberName, ref model_Z_temp);
                model.Z = model_Z_temp;
            }

            return result;
        }

        /// <summary>
        /// Returns a new Vector3g, ignoring data and storageType; DoDeserialize supplies the
        /// values.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new global::ParkingMania2.Geometry.Primitives.Vector3g();
        }
    }
}
