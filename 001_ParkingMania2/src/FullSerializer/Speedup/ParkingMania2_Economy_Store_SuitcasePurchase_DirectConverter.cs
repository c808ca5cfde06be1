/*
 * Converts a SuitcasePurchase to and from fsData using the same key layout as the MoneyPurchase
 * converter: "0" holds the purchase count, "2" the name and "1" the Id. DoSerialize writes the
 * three members. DoDeserialize fills the object made by CreateInstance in a fixed order, with Id
 * first, then the count, then the name. For the count and name, data written under the long field
 * names is still accepted when the short key is absent. Problems reported for individual members
 * are summed into the returned fsResult and do not stop the remaining reads.
 */
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Economy_Store_SuitcasePurchase_DirectConverter : fsDirectConverter<global::ParkingMania2.Economy.Store.SuitcasePurchase>
    {
        /// <summary>
        /// The type is registered with fsAotCompilationManager on every construction, not once per
        /// process.
        /// </summary>
        public ParkingMania2_Economy_Store_SuitcasePurchase_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(global::ParkingMania2.Economy.Store.SuitcasePurchase));
        }

        protected override fsResult DoSerialize(global::ParkingMania2.Economy.Store.SuitcasePurchase model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;

            // The count is written under "0". That key must stay in step with the lookup at the
            // start of the count section in DoDeserialize.
            result += this.SerializeMember(serialized, "0", model._purchasesCount);
            result += this.SerializeMember(serialized, "2", model.name);
            result += this.SerializeMember(serialized, "1", model.Id);

            return result;
        }



        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ParkingMania2.Economy.Store.SuitcasePurchase model)
        {
            fsResult result = fsResult.Success;

            string memberName = null;
            string model_Id_temp = model.Id;
            // There is no fallback to a key named "Id", so Id is read only when the data contains
            // key "1".
            result += this.DeserializeMember(data, "1", ref model_Id_temp);
            model.Id = model_Id_temp;
            // The short key wins whenever it is present. The field name is consulted only for data
            // that lacks "0".
            memberName = !data.ContainsKey("0") ? "_purchasesCount" : "0";
            // A typed dictionary is the one form that takes this branch: the value must be a
            // dictionary holding "$type", whose string names the type to build before it is cast
            // to long.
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
                long model_purchasesCount_temp = model._purchasesCount;
                result += this.DeserializeMember(data, memberName, ref model_purchasesCount_temp);
                model._purchasesCount = model_purchasesCount_temp;
            }
            // The name follows the same rule with "2" and "name". For example, {"2": "Gold"}
            // yields "Gold", and so does {"name": "Gold"}.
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

        /// <summary>
        /// Ignores both arguments and returns a new SuitcasePurchase; DoDeserialize then fills that
        /// object through its ref parameter.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new global::ParkingMania2.Economy.Store.SuitcasePurchase();
        }
    }
}
