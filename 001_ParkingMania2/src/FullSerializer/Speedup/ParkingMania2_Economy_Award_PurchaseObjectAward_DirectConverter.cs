/*
 * Converts a PurchaseObjectAward to and from an fsData dictionary keyed by short digit strings.
 * DoSerialize writes each member under its digit key. CreateInstance builds the empty award, and
 * DoDeserialize fills it from those keys, or from field names when a digit key is missing. Every
 * step's fsResult is added into one result with no early return, so a member that fails does not
 * stop the others from being read or written.
 */
namespace FullSerializer.Speedup
{
    /// <summary>
    /// Converts PurchaseObjectAward: "0" Bonus (declared IPurchasable, so it carries "$type"), "1"
    /// IsExtra, "2" AwardType, "3" IsApplied and "4" Id.
    /// </summary>
    public class ParkingMania2_Economy_Award_PurchaseObjectAward_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Award.PurchaseObjectAward>
    {
        public ParkingMania2_Economy_Award_PurchaseObjectAward_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Award.PurchaseObjectAward));
        }

        protected override fsResult DoSerialize(ParkingMania2.Economy.Award.PurchaseObjectAward model,
            System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            // The digit keys written here must match the ones DoDeserialize tries first. If only
            // one side is renumbered, a read can pick up another member's data.
            var result = fsResult.Success;
            result += SerializeMember<ParkingMania2.MissionLogic.Campaign.IPurchasable>(serialized, "0", model.Bonus);
            result += SerializeMember<System.Boolean>(serialized, "1", model.IsExtra);
            result += SerializeMember<ParkingMania2.Economy.Award.AwardType>(serialized, "2", model.AwardType);
            result += SerializeMember<System.Boolean>(serialized, "3", model.IsApplied);
            result += SerializeMember<System.String>(serialized, "4", model.Id);
            return result;
        }

        /// <summary>
        /// Each member is read from its short key, or from its field name when the short key is
        /// absent; a member stored with "$type" is read as the type it names. Id is read first.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data,
            ref ParkingMania2.Economy.Award.PurchaseObjectAward model)
        {
            var result = fsResult.Success;
            // Copying into a local lets the member be passed by ref. The value read is then stored
            // back on the model.
            var valueId = model.Id;
            // For example, data holding only "Id" falls back to that key because "4" is absent.
            result += DeserializeMember(data, data.ContainsKey("4") ? "4" : "Id", ref valueId);
            model.Id = valueId;
            var valueBonus = model.Bonus;
            result += DeserializeMember(data, data.ContainsKey("0") ? "0" : "Bonus", ref valueBonus);
            model.Bonus = valueBonus;
            var valueIsExtra = model.IsExtra;
            result += DeserializeMember(data, data.ContainsKey("1") ? "1" : "IsExtra", ref valueIsExtra);
            model.IsExtra = valueIsExtra;
            var valueAwardType = model.AwardType;
            result += DeserializeMember(data, data.ContainsKey("2") ? "2" : "AwardType", ref valueAwardType);
            model.AwardType = valueAwardType;
            var valueIsApplied = model.IsApplied;
            result += DeserializeMember(data, data.ContainsKey("3") ? "3" : "IsApplied", ref valueIsApplied);
            model.IsApplied = valueIsApplied;
            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and always returns a new, parameterless-constructed
        /// award for DoDeserialize to fill.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new ParkingMania2.Economy.Award.PurchaseObjectAward();
        }
    }
}
