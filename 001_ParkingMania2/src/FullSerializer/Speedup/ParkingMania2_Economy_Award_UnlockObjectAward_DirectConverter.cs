/*
 * Converts an UnlockObjectAward to and from a FullSerializer dictionary with keys "0" to "4".
 * DoDeserialize reads Id first, then Bonus, IsExtra, AwardType and IsApplied. Each one uses its
 * numeric key if present, or its member name otherwise, and goes through a "$type"-named runtime
 * type when the stored value names one. CreateInstance returns a new UnlockObjectAward, and the
 * constructor registers it with fsAotCompilationManager.
 */
namespace FullSerializer.Speedup
{
    public class ParkingMania2_Economy_Award_UnlockObjectAward_DirectConverter :
        fsDirectConverter<ParkingMania2.Economy.Award.UnlockObjectAward>
    {
        protected override fsResult DoSerialize(ParkingMania2.Economy.Award.UnlockObjectAward model,
            System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            // Results are summed with += and nothing returns early, so all five members are always
            // written.
            var result = fsResult.Success;
            // Bonus takes "0" and IsExtra "1". Id is written last but holds "2", between them and
            // the "3" and "4" of AwardType and IsApplied.
            result += SerializeMember(serialized, "0", model.Bonus);
            result += SerializeMember(serialized, "1", model.IsExtra);
            result += SerializeMember(serialized, "3", model.AwardType);
            result += SerializeMember(serialized, "4", model.IsApplied);
            result += SerializeMember(serialized, "2", model.Id);
            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data,
            ref ParkingMania2.Economy.Award.UnlockObjectAward model)
        {
            var result = fsResult.Success;
            var memberName = default(string);
            // Id is read first, from "2" if present and from "Id" otherwise, without the "$type"
            // check the other members get.
            memberName = data.ContainsKey("2") ? "2" : "Id";

            var valueId = model.Id;
            result += DeserializeMember(data, memberName, out valueId);
            model.Id = valueId;

            memberName = data.ContainsKey("0") ? "0" : "Bonus";

            // Bonus is declared as the interface ILockable. A stored object with a "$type" entry
            // is how a concrete implementation gets picked here.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                // If the name matches no loadable type, Type.GetType returns null. An unqualified
                // name is looked up only in the calling assembly and mscorlib.
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.Bonus =
                    Cast<ParkingMania2.MissionLogic.Campaign.ILockable>(model.Bonus, modelContent);
            }
            else
            {
                var value = model.Bonus;
                result += DeserializeMember(data, memberName, out value);
                model.Bonus = value;
            }

            memberName = data.ContainsKey("1") ? "1" : "IsExtra";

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

            memberName = data.ContainsKey("3") ? "3" : "AwardType";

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

            // IsApplied is the last member read. Its fallback name "IsApplied" is used only when
            // key "4" is absent.
            memberName = data.ContainsKey("4") ? "4" : "IsApplied";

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

            return result;
        }
        /// <summary>
        /// data and storageType are not used. A new UnlockObjectAward from the parameterless
        /// constructor is always returned.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new ParkingMania2.Economy.Award.UnlockObjectAward();
        }

        /// <summary>
        /// Registers UnlockObjectAward with fsAotCompilationManager whenever this converter is
        /// constructed.
        /// </summary>
        public ParkingMania2_Economy_Award_UnlockObjectAward_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Award.UnlockObjectAward));
        }
    }
}
