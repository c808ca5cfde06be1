/*
 * Converts a Circle2g, three float members X, Z and R, to and from fsData under the compact keys
 * "0", "1" and "2". DoSerialize writes all three. DoDeserialize reads X, Z and R in that order,
 * taking the numeric key when it exists and otherwise the member's own name, so both compact and
 * name-keyed data load. A stored value that is a dictionary with "$type" is rebuilt as the named
 * type and cast to float; any other value is read straight into a temp that is copied back.
 * Results for the three members are added into one fsResult.
 */
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Geometry_Primitives_Circle2g_DirectConverter : fsDirectConverter<global::ParkingMania2.Geometry.Primitives.Circle2g>
    {
        public ParkingMania2_Geometry_Primitives_Circle2g_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Geometry.Primitives.Circle2g));
        }

        protected override fsResult DoSerialize(global::ParkingMania2.Geometry.Primitives.Circle2g model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;

            // Example: a circle with X = 1.5, Z = -2 and R = 3 produces {"0": 1.5, "1": -2, "2":
            // 3}.
            result += this.SerializeMember(serialized, "0", model.X);
            result += this.SerializeMember(serialized, "1", model.Z);
            result += this.SerializeMember(serialized, "2", model.R);

            return result;
        }



        /// <summary>
        /// The model arrives by ref, so the field assignments reach the caller's value even if
        /// Circle2g is a value type.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Geometry.Primitives.Circle2g model)
        {
            fsResult result = fsResult.Success;

            string memberName = null;
            // Data such as {"X": 1.5} has no "0", so memberName becomes "X" and 1.5 is still
            // loaded.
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
            // Key "1" holds Z here, because this type has no Y member. The numbers mean something
            // only within this converter.
            memberName = !data.ContainsKey("1") ? "Z" : "1";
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
                float model_Z_temp = model.Z;
                result += this.DeserializeMember(data, memberName, ref model_Z_temp);
                model.Z = model_Z_temp;
            }
            // R uses "2", or "R" when "2" is missing.
            memberName = !data.ContainsKey("2") ? "R" : "2";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_R_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_R_tempResult);
                model.R = this.Cast<float>(model.R, model_R_tempResult);
            }
            else
            {
                // The temp starts as the current R, and whatever DeserializeMember leaves in it
                // becomes the new R.
                float model_R_temp = model.R;
                result += this.DeserializeMember(data, memberName, ref model_R_temp);
                model.R = model_R_temp;
            }

            return result;
        }

        /// <summary>
        /// Both arguments are ignored; a default Circle2g is returned for DoDeserialize to fill.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new global::ParkingMania2.Geometry.Primitives.Circle2g();
        }
    }
}
