/*
 * Converts a Location to and from fsData, keyed by the plain field names "Name" and "Chunks".
 * DoSerialize writes the name string and the MapChunkInfo array. DoDeserialize fills the fresh
 * Location made by CreateInstance, first Name, then Chunks. For either member, a stored value that
 * is a dictionary with "$type" is rebuilt as the type it names and cast back to the field's type.
 * Each member's fsResult is summed, and a problem with Name does not stop Chunks from being read.
 */
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Engine_Location_DirectConverter : fsDirectConverter<global::ParkingMania2.Engine.Location>
    {
        public ParkingMania2_Engine_Location_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Engine.Location));
        }

        protected override fsResult DoSerialize(global::ParkingMania2.Engine.Location model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;

            result += this.SerializeMember(serialized, "Name", model.Name);
            // The whole array is passed as one member, so each element is serialized as a
            // MapChunkInfo inside it.
            result += this.SerializeMember(serialized, "Chunks", model.Chunks);

            return result;
        }



        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Engine.Location model)
        {
            fsResult result = fsResult.Success;

            string memberName = null;
            // Both arms of this conditional give "Name", so the key is "Name" whether or not it is
            // present. This type has no short alternative key.
            memberName = !data.ContainsKey("Name") ? "Name" : "Name";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_Name_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_Name_tempResult);
                model.Name = this.Cast<string>(model.Name, model_Name_tempResult);
            }
            else
            {
                string model_Name_temp = model.Name;
                result += this.DeserializeMember(data, memberName, ref model_Name_temp);
                model.Name = model_Name_temp;
            }
            // Chunks is looked up the same way, under "Chunks" only.
            memberName = !data.ContainsKey("Chunks") ? "Chunks" : "Chunks";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_Chunks_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_Chunks_tempResult);
                // The object built from "$type" is cast to MapChunkInfo[] before it is stored.
                model.Chunks = this.Cast<global::ParkingMania2.Engine.MapChunkInfo[]>(model.Chunks, model_Chunks_tempResult);
            }
            else
            {
                // The current array reference is passed by ref, and whatever DeserializeMember
                // leaves in the temp replaces the field.
                global::ParkingMania2.Engine.MapChunkInfo[] model_Chunks_temp = model.Chunks;
                result += this.DeserializeMember(data, memberName, ref model_Chunks_temp);
                model.Chunks = model_Chunks_temp;
            }

            return result;
        }

        /// <summary>
        /// Ignores data and storageType and returns a new Location for DoDeserialize to populate.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new global::ParkingMania2.Engine.Location();
        }
    }
}
