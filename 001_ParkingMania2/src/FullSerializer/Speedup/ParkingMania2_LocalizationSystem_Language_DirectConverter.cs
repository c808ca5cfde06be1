/*
 * Converts a Language to and from fsData, keyed by the field names "Name", "Country", "Code" and
 * "_localization". DoSerialize writes all four, including the whole TrieDictionary<string> of
 * localized strings as a single member. DoDeserialize reads them in the same order into the new
 * Language returned by CreateInstance. For every member it checks whether the stored value is a
 * dictionary with a "$type" entry. When it is, the named type is resolved, that type is
 * deserialized, and the result is cast to the field's declared type. Otherwise the value is read
 * into a temp seeded from the field and copied back. The four fsResults are summed, and none of
 * them cuts the reading short.
 */
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_LocalizationSystem_Language_DirectConverter : fsDirectConverter<global::ParkingMania2.LocalizationSystem.Language>
    {
        public ParkingMania2_LocalizationSystem_Language_DirectConverter()
        {
            // Runs on every construction and registers Language with fsAotCompilationManager.
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.LocalizationSystem.Language));
        }

        protected override fsResult DoSerialize(global::ParkingMania2.LocalizationSystem.Language model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;

            result += this.SerializeMember(serialized, "Name", model.Name);
            result += this.SerializeMember(serialized, "Country", model.Country);
            result += this.SerializeMember(serialized, "Code", model.Code);
            // The localization table goes out as one nested member. Its contents are serialized
            // through the converter the serializer picks for TrieDictionary<string>.
            result += this.SerializeMember(serialized, "_localization", model._localization);

            return result;
        }



        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.LocalizationSystem.Language model)
        {
            fsResult result = fsResult.Success;

            string memberName = null;
            // Both arms yield "Name", so the key is "Name" whether or not it exists; the same
            // pattern applies to every member of this type.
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
            // Country follows Name; a failure on Name still lets Country be read.
            memberName = !data.ContainsKey("Country") ? "Country" : "Country";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_Country_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_Country_tempResult);
                model.Country = this.Cast<string>(model.Country, model_Country_tempResult);
            }
            else
            {
                string model_Country_temp = model.Country;
                result += this.DeserializeMember(data, memberName, ref model_Country_temp);
                model.Country = model_Country_temp;
            }
            // Code has the declared type LanguageCode; a "$type" value must produce something that
            // Cast can turn into LanguageCode.
            memberName = !data.ContainsKey("Code") ? "Code" : "Code";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_Code_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_Code_tempResult);
                model.Code = this.Cast<global::ParkingMania2.LocalizationSystem.LanguageCode>(model.Code, model_Code_tempResult);
            }
            else
            {
                global::ParkingMania2.LocalizationSystem.LanguageCode model_Code_temp = model.Code;
                result += this.DeserializeMember(data, memberName, ref model_Code_temp);
                model.Code = model_Code_temp;
            }
            // _localization is read last, so Name, Country and Code are already set on the model
            // when the table is read.
            memberName = !data.ContainsKey("_localization") ? "_localization" : "_localization";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model__localization_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model__localization_tempResult);
                // A "$type" entry can name a type other than TrieDictionary<string>; the built
                // object is then cast to the field's type.
                model._localization = this.Cast<global::Algorithms.Strings.TrieDictionary<string>>(model._localization, model__localization_tempResult);
            }
            else
            {
                // The current table reference is passed by ref, and whatever DeserializeMember
                // leaves in the temp replaces model._localization.
                global::Algorithms.Strings.TrieDictionary<string> model__localization_temp = model._localization;
                result += this.DeserializeMember(data, memberName, ref model__localization_temp);
                model._localization = model__localization_temp;
            }

            return result;
        }

        /// <summary>
        /// Ignores its arguments and returns a new Language, which DoDeserialize fills through the
        /// ref parameter.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new global::ParkingMania2.LocalizationSystem.Language();
        }
    }
}
