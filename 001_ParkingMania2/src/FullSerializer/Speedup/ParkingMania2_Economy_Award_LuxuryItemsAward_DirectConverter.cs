namespace FullSerializer.Speedup
{
    /// <summary>
    /// Converts LuxuryItemsAward: "0" the wrapped Award, then the ItemsAward members "1" _items, "2"
    /// _storage, "3" IsExtra, "4" AwardType, "5" IsApplied and "6" Id. The luxury bonus is not
    /// stored; it is worked out again when the award is applied.
    /// </summary>
    public class ParkingMania2_Economy_Award_LuxuryItemsAward_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Award.LuxuryItemsAward>
    {
        public ParkingMania2_Economy_Award_LuxuryItemsAward_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Award.LuxuryItemsAward));
        }

        protected override fsResult DoSerialize(ParkingMania2.Economy.Award.LuxuryItemsAward model,
            System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember<ParkingMania2.Economy.Award.ItemsAward>(serialized, "0", model.Award);
            result += SerializeMember<System.Collections.Generic.List<ParkingMania2.Economy.Items.ItemQuantity>>(serialized, "1", model._items);
            result += SerializeMember<ParkingMania2.Economy.IItemStorage>(serialized, "2", model._storage);
            result += SerializeMember<System.Boolean>(serialized, "3", model.IsExtra);
            result += SerializeMember<ParkingMania2.Economy.Award.AwardType>(serialized, "4", model.AwardType);
            result += SerializeMember<System.Boolean>(serialized, "5", model.IsApplied);
            result += SerializeMember<System.String>(serialized, "6", model.Id);
            return result;
        }

        /// <summary>
        /// Each member is read from its short key, or from its field name when the short key is
        /// absent; a member stored with "$type" is read as the type it names. Id is read first.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data,
            ref ParkingMania2.Economy.Award.LuxuryItemsAward model)
        {
            var result = fsResult.Success;
            var valueId = model.Id;
            result += DeserializeMember(data, data.ContainsKey("6") ? "6" : "Id", ref valueId);
            model.Id = valueId;
            var valueAward = model.Award;
            result += DeserializeMember(data, data.ContainsKey("0") ? "0" : "Award", ref valueAward);
            model.Award = valueAward;
            var value_items = model._items;
            result += DeserializeMember(data, data.ContainsKey("1") ? "1" : "_items", ref value_items);
            model._items = value_items;
            var value_storage = model._storage;
            result += DeserializeMember(data, data.ContainsKey("2") ? "2" : "_storage", ref value_storage);
            model._storage = value_storage;
            var valueIsExtra = model.IsExtra;
            result += DeserializeMember(data, data.ContainsKey("3") ? "3" : "IsExtra", ref valueIsExtra);
            model.IsExtra = valueIsExtra;
            var valueAwardType = model.AwardType;
            result += DeserializeMember(data, data.ContainsKey("4") ? "4" : "AwardType", ref valueAwardType);
            model.AwardType = valueAwardType;
            var valueIsApplied = model.IsApplied;
            result += DeserializeMember(data, data.ContainsKey("5") ? "5" : "IsApplied", ref valueIsApplied);
            model.IsApplied = valueIsApplied;
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new ParkingMania2.Economy.Award.LuxuryItemsAward();
        }
    }
}
