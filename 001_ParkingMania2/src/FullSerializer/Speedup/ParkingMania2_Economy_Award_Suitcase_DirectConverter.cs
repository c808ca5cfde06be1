/*
 * Converts a Suitcase to and from a FullSerializer dictionary keyed "0" to "6", in the same order
 * DoSerialize writes the members. DoDeserialize restores Id first, then Cards, AppliedCards, the
 * two counts, AwardType and SuitcaseType. Each member uses its numeric key if present and its
 * member name otherwise. A stored object carrying "$type" is read through the named runtime type
 * and passed to Cast, and anything else is read through the declared type. CreateInstance gives a
 * new Suitcase, and the constructor registers the type for AOT compilation.
 */
namespace FullSerializer.Speedup
{
    /// <summary>
    /// Keys here happen to run in member order, with Id last at "6". They are still part of the
    /// stored format, so the same key must be used in both methods.
    /// </summary>
    public class ParkingMania2_Economy_Award_Suitcase_DirectConverter : fsDirectConverter<
        ParkingMania2.Economy.Award.Suitcase>
    {
        protected override fsResult DoSerialize(ParkingMania2.Economy.Award.Suitcase model,
            System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            // Every SerializeMember result is added to one fsResult with no early exit, so a
            // failure on Cards does not skip the later members.
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.Cards);
            result += SerializeMember(serialized, "1", model.AppliedCards);
            result += SerializeMember(serialized, "2", model.FreeCardCount);
            result += SerializeMember(serialized, "3", model.MaxApplyCardCount);
            result += SerializeMember(serialized, "4", model.AwardType);
            result += SerializeMember(serialized, "5", model.SuitcaseType);
            result += SerializeMember(serialized, "6", model.Id);
            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data,
            ref ParkingMania2.Economy.Award.Suitcase model)
        {
            var result = fsResult.Success;
            var memberName = default(string);
            // Id is read before the others and never takes the "$type" route. With key "6" present
            // that entry is read, otherwise the "Id" entry.
            memberName = data.ContainsKey("6") ? "6" : "Id";

            var valueId = model.Id;
            result += DeserializeMember(data, memberName, out valueId);
            model.Id = valueId;

            memberName = data.ContainsKey("0") ? "0" : "Cards";

            // Only an object value holding "$type" takes the typed route. A missing key, a plain
            // value or an array goes to the plain DeserializeMember call.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                // Cards is a UniRx ReactiveProperty wrapping a List of ICard. The whole
                // ReactiveProperty object is assigned to the model, not just its Value.
                model.Cards =
                    Cast<UniRx.ReactiveProperty<System.Collections.Generic.List<ParkingMania2.Economy.Cards.ICard>>>(
                        model.Cards, modelContent);
            }
            else
            {
                // value is an out argument, so the model's existing Cards object is not passed in.
                // DeserializeMember's result replaces it.
                var value = model.Cards;
                result += DeserializeMember(data, memberName, out value);
                model.Cards = value;
            }

            memberName = data.ContainsKey("1") ? "1" : "AppliedCards";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                // AppliedCards is a plain List of ICard rather than a ReactiveProperty, so it is
                // assigned directly.
                model.AppliedCards =
                    Cast<System.Collections.Generic.List<ParkingMania2.Economy.Cards.ICard>>(model.AppliedCards,
                        modelContent);
            }
            else
            {
                var value = model.AppliedCards;
                result += DeserializeMember(data, memberName, out value);
                model.AppliedCards = value;
            }

            // FreeCardCount and MaxApplyCardCount are Int32. They reach the typed branch only if
            // their stored value is an object with "$type", and a plain number goes through the
            // else branch.
            memberName = data.ContainsKey("2") ? "2" : "FreeCardCount";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.FreeCardCount =
                    Cast<System.Int32>(model.FreeCardCount, modelContent);
            }
            else
            {
                var value = model.FreeCardCount;
                result += DeserializeMember(data, memberName, out value);
                model.FreeCardCount = value;
            }

            memberName = data.ContainsKey("3") ? "3" : "MaxApplyCardCount";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.MaxApplyCardCount =
                    Cast<System.Int32>(model.MaxApplyCardCount, modelContent);
            }
            else
            {
                var value = model.MaxApplyCardCount;
                result += DeserializeMember(data, memberName, out value);
                model.MaxApplyCardCount = value;
            }

            memberName = data.ContainsKey("4") ? "4" : "AwardType";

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

            // Returned once all seven members have been attempted, so the result covers each of
            // them.
            return result;
        }

        /// <summary>
        /// Both parameters are ignored. The instance is always a new Suitcase built with its
        /// parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new ParkingMania2.Economy.Award.Suitcase();
        }


        /// <summary>
        /// Each construction of this converter registers Suitcase with fsAotCompilationManager.
        /// </summary>
        public ParkingMania2_Economy_Award_Suitcase_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Award.Suitcase));
        }
    }
}
