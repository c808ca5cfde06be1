/*
 * Converts an AbstractCard to and from a FullSerializer dictionary with CardKind under "0", Count
 * under "1" and Id under "2". DoDeserialize reads Id first, then CardKind and Count. Each one uses
 * the numeric key when present and the member name otherwise, and is read through a "$type"-named
 * runtime type when the stored value is an object carrying one. The constructor registers
 * AbstractCard with fsAotCompilationManager.
 */
namespace FullSerializer.Speedup
{
    public class ParkingMania2_Economy_Cards_AbstractCard_DirectConverter :
        fsDirectConverter<ParkingMania2.Economy.Cards.AbstractCard>
    {
        protected override fsResult DoSerialize(ParkingMania2.Economy.Cards.AbstractCard model,
            System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            // All three SerializeMember results are combined with +=, with no early return.
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.CardKind);
            result += SerializeMember(serialized, "1", model.Count);
            result += SerializeMember(serialized, "2", model.Id);
            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data,
            ref ParkingMania2.Economy.Cards.AbstractCard model)
        {
            var result = fsResult.Success;
            var memberName = default(string);
            // Example: {"2": ...} is read through key "2", while name-keyed data with "Id" falls
            // back to that entry. Id never takes the "$type" branch.
            memberName = data.ContainsKey("2") ? "2" : "Id";

            var valueId = model.Id;
            result += DeserializeMember(data, memberName, out valueId);
            model.Id = valueId;

            memberName = data.ContainsKey("0") ? "0" : "CardKind";

            // Only an object value with a "$type" entry takes this route. A plain number or string
            // for CardKind uses the else branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.CardKind =
                    Cast<ParkingMania2.Economy.Cards.CardKind>(model.CardKind, modelContent);
            }
            else
            {
                var value = model.CardKind;
                result += DeserializeMember(data, memberName, out value);
                model.CardKind = value;
            }

            memberName = data.ContainsKey("1") ? "1" : "Count";

            if (data.ContainsKey(memberName) && data[memberName].IsDictionary &&
                data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var modelTypeName = data[memberName].AsDictionary["$type"].AsString;
                var modelType = System.Type.GetType(modelTypeName);

                object modelContent;
                result += DeserializeMember(data, memberName, modelType, out modelContent);
                model.Count =
                    Cast<System.Int32>(model.Count, modelContent);
            }
            else
            {
                var value = model.Count;
                result += DeserializeMember(data, memberName, out value);
                model.Count = value;
            }

            return result;
        }

        /// <summary>
        /// Whatever storageType asks for, this returns exactly a new AbstractCard built with its
        /// parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new ParkingMania2.Economy.Cards.AbstractCard();
        }

        /// <summary>
        /// AbstractCard is registered with fsAotCompilationManager on each construction of this
        /// converter.
        /// </summary>
        public ParkingMania2_Economy_Cards_AbstractCard_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Cards.AbstractCard));
        }
    }
}
