/*
 * Converts a StoreSuitcasePurchaseAward to and from a flat FullSerializer dictionary keyed by
 * short numeric strings instead of member names. DoSerialize writes ten members under keys "0" to
 * "9". DoDeserialize reads them back in a fixed order, Id first, and for each member tries its
 * numeric key before falling back to the member's own name. CreateInstance builds a fresh object
 * from the parameterless constructor, and DoDeserialize writes each member into the model it
 * receives by ref. Every per-member fsResult is folded into one result, so a failing member does
 * not stop the ones after it.
 */
namespace FullSerializer.Speedup
{
    /// <summary>
    /// Each key string here is part of the saved format. DoSerialize and DoDeserialize must agree
    /// on a member's key, and a key moved to another member makes older data load into the wrong
    /// field.
    /// </summary>
    public class ParkingMania2_Economy_Award_StoreSuitcasePurchaseAward_DirectConverter :
        fsDirectConverter<ParkingMania2.Economy.Award.StoreSuitcasePurchaseAward>
    {
        protected override fsResult DoSerialize(ParkingMania2.Economy.Award.StoreSuitcasePurchaseAward model,
            System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            // The result starts as Success and every call is added with +=. Nothing returns early,
            // so all ten SerializeMember calls run whatever the earlier ones returned.
            var result = fsResult.Success;
            // Keys do not follow member order. AwardType, IsApplied and Id are written last but
            // hold "1", "2" and "3", while the other members take "0" and "4" to "9". Write order
            // does not matter to reading, which looks up each key directly.
            result += SerializeMember(serialized, "0", model.StoreSuitcasePurchaseId);
            result += SerializeMember(serialized, "4", model.VehicleKind);
            result += SerializeMember(serialized, "5", model.SuitcaseType);
            result += SerializeMember(serialized, "6", model.SuitcaseConfigurationId);
            result += SerializeMember(serialized, "7", model.AwardItems);
            result += SerializeMember(serialized, "8", model.IsExtra);
            // _storage is stored under key "9" even though it is a field with an underscore name.
            // Its declared type is the interface IItemStorage, and the reading side checks the
            // stored value for a "$type" entry to choose the concrete type.
            result += SerializeMember(serialized, "9", model._storage);
            result += SerializeMember(serialized, "1", model.AwardType);
            result += SerializeMember(serialized, "2", model.IsApplied);
            result += SerializeMember(serialized, "3", model.Id);
            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data,
            ref ParkingMania2.Economy.Award.StoreSuitcasePurchaseAward model)
        {
            var result = fsResult.Success;
            var memberName = default(string);
            // Id is read first and, unlike every other member, without the "$type" check. Example:
            // data containing "3" reads that entry, while data written under member names, with
            // "Id" but no "3", reads "Id" instead.
            memberName = data.ContainsKey("3") ? "3" : "Id";

            // valueId is passed as out, so DeserializeMember must assign it. The model's current
            // Id placed in it here is never seen by the callee and is replaced by whatever it
            // writes.
            var valueId = model.Id;
            result += DeserializeMember(data, memberName, out valueId);
            model.Id = valueId;

            // Each remaining member repeats one pattern. Pick the numeric key if present, else the
            // member name, then deserialize either through a runtime type named inside the stored
            // value or through the member's declared type.
            memberName = data.ContainsKey("0") ? "0" : "StoreSuitcasePurchaseId";

            // The typed branch is taken only when the key exists, its value is an object, and that
            // object has a "$type" entry. A stored string, number, array or null, or a missing
            // key, goes to the plain branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                // Type.GetType searches the calling assembly and mscorlib unless the name is
                // assembly-qualified, and it returns null when no type matches.
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                // The value is read as an object of the resolved runtime type. Cast is then called
                // with the member's declared type, here String, and its result is what gets
                // assigned to the model.
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.StoreSuitcasePurchaseId =
                    Cast<System.String>(model.StoreSuitcasePurchaseId, modelContent);
            }
            else
            {
                var value = model.StoreSuitcasePurchaseId;
                result += DeserializeMember(data, memberName, out value);
                model.StoreSuitcasePurchaseId = value;
            }

            memberName = data.ContainsKey("4") ? "4" : "VehicleKind";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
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

            memberName = data.ContainsKey("5") ? "5" : "SuitcaseType";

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

            memberName = data.ContainsKey("6") ? "6" : "SuitcaseConfigurationId";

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

            memberName = data.ContainsKey("7") ? "7" : "AwardItems";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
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

            memberName = data.ContainsKey("8") ? "8" : "IsExtra";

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

            // When key "9" is absent, the fallback is the exact field name "_storage", underscore
            // included. Renaming the field breaks that fallback for data saved under member names.
            memberName = data.ContainsKey("9") ? "9" : "_storage";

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

            // AwardType and IsApplied are read last even though their keys are low. The read order
            // matches the order DoSerialize writes in, minus Id, which is read first.
            memberName = data.ContainsKey("1") ? "1" : "AwardType";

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

            memberName = data.ContainsKey("2") ? "2" : "IsApplied";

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

            // Returned only after every member has been attempted, so the result reflects all nine
            // reads, not just the first one that failed.
            return result;
        }

        /// <summary>
        /// data and storageType are both ignored. The instance is always a new
        /// StoreSuitcasePurchaseAward made with its parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new ParkingMania2.Economy.Award.StoreSuitcasePurchaseAward();
        }

        /// <summary>
        /// The model type is registered with fsAotCompilationManager each time an instance of this
        /// converter is constructed.
        /// </summary>
        public ParkingMania2_Economy_Award_StoreSuitcasePurchaseAward_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Award.StoreSuitcasePurchaseAward));
        }
    }
}
