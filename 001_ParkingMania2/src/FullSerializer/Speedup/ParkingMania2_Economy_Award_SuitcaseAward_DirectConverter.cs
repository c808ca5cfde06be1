/*
 * Converts a SuitcaseAward to and from a FullSerializer dictionary whose keys are numeric strings
 * "0" to "8". DoSerialize writes nine members. DoDeserialize restores Id first, then the other
 * eight, each looked up by numeric key with the member name as fallback. A member whose stored
 * value is an object carrying "$type" is read through that runtime type and passed to Cast.
 * Otherwise it is read through its declared type. CreateInstance returns a new SuitcaseAward, and
 * the constructor registers that type with fsAotCompilationManager.
 */
namespace FullSerializer.Speedup
{
    /// <summary>
    /// Key numbers are chosen per converter. VehicleKind is "0" here but "4" in the
    /// StoreSuitcasePurchaseAward converter, and Id is "6" here but "3" there, so data written by
    /// one converter does not line up by key with the other.
    /// </summary>
    public class ParkingMania2_Economy_Award_SuitcaseAward_DirectConverter : fsDirectConverter<
        ParkingMania2.Economy.Award.SuitcaseAward>
    {
        protected override fsResult DoSerialize(ParkingMania2.Economy.Award.SuitcaseAward model,
            System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            // Results are combined with += and nothing returns early, so every member is written
            // even after a failure.
            var result = fsResult.Success;
            // This type's members take "0" to "5", then Id takes "6" and AwardType and IsApplied
            // take "7" and "8". Id is written last even though its key sits in the middle.
            result += SerializeMember(serialized, "0", model.VehicleKind);
            result += SerializeMember(serialized, "1", model.SuitcaseType);
            result += SerializeMember(serialized, "2", model.SuitcaseConfigurationId);
            result += SerializeMember(serialized, "3", model.AwardItems);
            result += SerializeMember(serialized, "4", model.IsExtra);
            // _storage is declared as the interface IItemStorage. On reading, a "$type" entry in
            // its stored value decides which concrete type is built.
            result += SerializeMember(serialized, "5", model._storage);
            result += SerializeMember(serialized, "7", model.AwardType);
            result += SerializeMember(serialized, "8", model.IsApplied);
            result += SerializeMember(serialized, "6", model.Id);
            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data,
            ref ParkingMania2.Economy.Award.SuitcaseAward model)
        {
            var result = fsResult.Success;
            var memberName = default(string);
            // Example: data from this converter has key "6" and reads it. Data saved under member
            // names has only "Id" and falls back to it. Id skips the "$type" check that every
            // later member goes through.
            memberName = data.ContainsKey("6") ? "6" : "Id";

            // As an out argument, valueId is assigned by DeserializeMember. The copy of the
            // current Id is overwritten, not passed in.
            var valueId = model.Id;
            result += DeserializeMember(data, memberName, out valueId);
            model.Id = valueId;

            memberName = data.ContainsKey("0") ? "0" : "VehicleKind";

            // The typed branch needs all three conditions: the key is present, its value is an
            // object, and that object contains "$type". Anything else, including a missing key,
            // uses the plain branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                // Type.GetType returns null when the stored name matches no loadable type. Names
                // that are not assembly-qualified are searched only in the calling assembly and
                // mscorlib.
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                // The object read through the runtime type is handed to Cast with VehicleKind as
                // the type argument, and that result is assigned back to the model.
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.VehicleKind =
                    Cast<ParkingMania2.Economy.Existing.VehicleKind>(model.VehicleKind, modelContent);
            }
            else
            {
                var value = model.VehicleKind;
                result += DeserializeMember(data, memberName, out value);
                model.VehicleKind = value;
            }

            memberName = data.ContainsKey("1") ? "1" : "SuitcaseType";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.SuitcaseType =
                    Cast<ParkingMania2.Economy.Award.SuitcaseType>(model.SuitcaseType, modelContent);
            }
            else
            {
                var value = model.SuitcaseType;
                result += DeserializeMember(data, memberName, out value);
                model.SuitcaseType = value;
            }

            memberName = data.ContainsKey("2") ? "2" : "SuitcaseConfigurationId";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.SuitcaseConfigurationId =
                    Cast<System.Int32>(model.SuitcaseConfigurationId, modelContent);
            }
            else
            {
                var value = model.SuitcaseConfigurationId;
                result += DeserializeMember(data, memberName, out value);
                model.SuitcaseConfigurationId = value;
            }

            memberName = data.ContainsKey("3") ? "3" : "AwardItems";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                // AwardItems is declared as a List of ItemQuantity. The typed branch applies only
                // if the stored value is an object with "$type", not a plain array.
                model.AwardItems =
                    Cast<System.Collections.Generic.List<ParkingMania2.Economy.Items.ItemQuantity>>(model.AwardItems,
                        modelContent);
            }
            else
            {
                var value = model.AwardItems;
                result += DeserializeMember(data, memberName, out value);
                model.AwardItems = value;
            }

            memberName = data.ContainsKey("4") ? "4" : "IsExtra";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.IsExtra =
                    Cast<System.Boolean>(model.IsExtra, modelContent);
            }
            else
            {
                var value = model.IsExtra;
                result += DeserializeMember(data, memberName, out value);
                model.IsExtra = value;
            }

            // The fallback name is "_storage", underscore included, so renaming the field loses
            // the fallback for name-keyed data.
            memberName = data.ContainsKey("5") ? "5" : "_storage";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model._storage =
                    Cast<ParkingMania2.Economy.IItemStorage>(model._storage, modelContent);
            }
            else
            {
                var value = model._storage;
                result += DeserializeMember(data, memberName, out value);
                model._storage = value;
            }

            // AwardType and IsApplied come after _storage in the read order, matching DoSerialize,
            // although their keys "7" and "8" are unrelated to that order.
            memberName = data.ContainsKey("7") ? "7" : "AwardType";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.AwardType =
                    Cast<ParkingMania2.Economy.Award.AwardType>(model.AwardType, modelContent);
            }
            else
            {
                var value = model.AwardType;
                result += DeserializeMember(data, memberName, out value);
                model.AwardType = value;
            }

            memberName = data.ContainsKey("8") ? "8" : "IsApplied";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.IsApplied =
                    Cast<System.Boolean>(model.IsApplied, modelContent);
            }
            else
            {
                var value = model.IsApplied;
                result += DeserializeMember(data, memberName, out value);
                model.IsApplied = value;
            }

            // Reached only after all nine members have been attempted, so the returned result
            // carries the outcome of each one.
            return result;
        }

        /// <summary>
        /// The arguments are not used. The result is always a new SuitcaseAward from its
        /// parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new ParkingMania2.Economy.Award.SuitcaseAward();
        }

        /// <summary>
        /// Registers SuitcaseAward with fsAotCompilationManager on every construction of this
        /// converter.
        /// </summary>
        public ParkingMania2_Economy_Award_SuitcaseAward_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Award.SuitcaseAward));
        }
    }
}
