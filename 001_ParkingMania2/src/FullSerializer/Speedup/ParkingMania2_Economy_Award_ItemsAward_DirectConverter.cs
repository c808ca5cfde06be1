namespace FullSerializer.Speedup
{
    /// <summary>
    /// Converts ItemsAward: "0" _items, "1" _storage, "2" IsExtra, "3" AwardType, "4" IsApplied and
    /// "5" Id. _storage is written as the storage object itself, so an award that adds to the
    /// player's inventory reads back pointing at that same inventory.
    /// </summary>
    public class ParkingMania2_Economy_Award_ItemsAward_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Award.ItemsAward>
    {
        public ParkingMania2_Economy_Award_ItemsAward_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Award.ItemsAward));
        }

        protected override fsResult DoSerialize(ParkingMania2.Economy.Award.ItemsAward model,
            System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember<System.Collections.Generic.List<ParkingMania2.Economy.Items.ItemQuantity>>(serialized, "0", model._items);
            result += SerializeMember<ParkingMania2.Economy.IItemStorage>(serialized, "1", model._storage);
            result += SerializeMember<System.Boolean>(serialized, "2", model.IsExtra);
            result += SerializeMember<ParkingMania2.Economy.Award.AwardType>(serialized, "3", model.AwardType);
            result += SerializeMember<System.Boolean>(serialized, "4", model.IsApplied);
            result += SerializeMember<System.String>(serialized, "5", model.Id);
            return result;
        }

        /// <summary>
        /// Each member is read from its short key, or from its field name when the short key is
        /// absent; a member stored with "$type" is read as the type it names. Id is read first.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data,
            ref ParkingMania2.Economy.Award.ItemsAward model)
        {
            var result = fsResult.Success;
            var valueId = model.Id;
            result += DeserializeMember(data, data.ContainsKey("5") ? "5" : "Id", ref valueId);
            model.Id = valueId;
            var value_items = model._items;
            result += DeserializeMember(data, data.ContainsKey("0") ? "0" : "_items", ref value_items);
            model._items = value_items;
            var value_storage = model._storage;
            result += DeserializeMember(data, data.ContainsKey("1") ? "1" : "_storage", ref value_storage);
            model._storage = value_storage;
            var valueIsExtra = model.IsExtra;
            result += DeserializeMember(data, data.ContainsKey("2") ? "2" : "IsExtra", ref valueIsExtra);
            model.IsExtra = valueIsExtra;
            var valueAwardType = model.AwardType;
            result += DeserializeMember(data, data.ContainsKey("3") ? "3" : "AwardType", ref valueAwardType);
            model.AwardType = valueAwardType;
            var valueIsApplied = model.IsApplied;
            result += DeserializeMember(data, data.ContainsKey("4") ? "4" : "IsApplied", ref valueIsApplied);
            model.IsApplied = valueIsApplied;
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new ParkingMania2.Economy.Award.ItemsAward();
        }
    }
}
