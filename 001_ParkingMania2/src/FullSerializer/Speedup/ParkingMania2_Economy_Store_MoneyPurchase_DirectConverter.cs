/*
 * Converts a MoneyPurchase to and from a dictionary of fsData entries keyed by short codes,
 * reading and writing its fields directly. DoSerialize writes the purchase count, name and Id
 * under "0", "2" and "1". DoDeserialize reads them back into the instance that CreateInstance
 * supplies, preferring the short key and falling back to the field name for the count and name.
 * Every member's fsResult is added into one result, and later members are still read after an
 * earlier one reports a problem.
 */
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Economy_Store_MoneyPurchase_DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Store.MoneyPurchase>
    {
        /// <summary>
        /// Each time a converter is constructed, the MoneyPurchase type is registered with
        /// fsAotCompilationManager.
        /// </summary>
        public ParkingMania2_Economy_Store_MoneyPurchase_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Store.MoneyPurchase));
        }

        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Store.MoneyPurchase model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;

            // Readers find members by key, not by position, so the order "0", "2", "1" is
            // harmless, but each key must match the one DoDeserialize looks for.
            result += this.SerializeMember(serialized, "0", model._purchasesCount);
            result += this.SerializeMember(serialized, "2", model.name);
            result += this.SerializeMember(serialized, "1", model.Id);

            return result;
        }



        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Store.MoneyPurchase model)
        {
            fsResult result = fsResult.Success;

            string memberName = null;
            string model_Id_temp = model.Id;
            // Id is read only from key "1". Unlike the members below, it has no field-name
            // fallback and no "$type" check.
            result += this.DeserializeMember(data, "1", ref model_Id_temp);
            model.Id = model_Id_temp;
            // Example: data stored as {"_purchasesCount": 3} has no "0" key, so memberName becomes
            // "_purchasesCount" and the count 3 is still found.
            memberName = !data.ContainsKey("0") ? "_purchasesCount" : "0";
            // If the stored value is a dictionary with a "$type" entry, that string is resolved
            // with System.Type.GetType, the value is built as that type, and the result is cast
            // back to long.
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_purchasesCount_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_purchasesCount_tempResult);
                model._purchasesCount = this.Cast<long>(model._purchasesCount, model_purchasesCount_tempResult);
            }
            else
            {
                // The temp starts as the field's current value, and whatever DeserializeMember
                // leaves in it is copied back to the field.
                long model_purchasesCount_temp = model._purchasesCount;
                result += this.DeserializeMember(data, memberName, ref model_purchasesCount_temp);
                model._purchasesCount = model_purchasesCount_temp;
            }
            memberName = !data.ContainsKey("2") ? "name" : "2";
            if (((data.ContainsKey(memberName) && data[memberName].IsDictionary) && data[memberName].AsDictionary.ContainsKey("$type")))
            {
                string modelType = data[memberName].AsDictionary["$type"].AsString;
                System.Type actualModelType = System.Type.GetType(modelType);
                object model_name_tempResult;
                result += DeserializeMember(data, memberName, actualModelType, out model_name_tempResult);
                model.name = this.Cast<string>(model.name, model_name_tempResult);
            }
            else
            {
                string model_name_temp = model.name;
                result += this.DeserializeMember(data, memberName, ref model_name_temp);
                model.name = model_name_temp;
            }

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new global::ParkingMania2.Economy.Store.MoneyPurchase();
        }
    }
}
