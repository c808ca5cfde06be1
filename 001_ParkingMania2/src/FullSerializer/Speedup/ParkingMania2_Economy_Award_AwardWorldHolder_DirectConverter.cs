namespace FullSerializer.Speedup
{
    /// <summary>
    /// Converts AwardWorldHolder: "0" Award (declared IAward, so it carries "$type"), "1" Position,
    /// "2" Angle and "3" Id.
    /// </summary>
    public class ParkingMania2_Economy_Award_AwardWorldHolder_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Award.AwardWorldHolder>
    {
        public ParkingMania2_Economy_Award_AwardWorldHolder_DirectConverter()
        {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Award.AwardWorldHolder));
        }

        protected override fsResult DoSerialize(ParkingMania2.Economy.Award.AwardWorldHolder model,
            System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            result += SerializeMember<ParkingMania2.Economy.Award.IAward>(serialized, "0", model.Award);
            result += SerializeMember<ParkingMania2.Geometry.Primitives.Vector3g>(serialized, "1", model.Position);
            result += SerializeMember<System.Single>(serialized, "2", model.Angle);
            result += SerializeMember<System.String>(serialized, "3", model.Id);
            return result;
        }

        /// <summary>
        /// Each member is read from its short key, or from its field name when the short key is
        /// absent; a member stored with "$type" is read as the type it names. Id is read first.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data,
            ref ParkingMania2.Economy.Award.AwardWorldHolder model)
        {
            var result = fsResult.Success;
            var valueId = model.Id;
            result += DeserializeMember(data, data.ContainsKey("3") ? "3" : "Id", ref valueId);
            model.Id = valueId;
            var valueAward = model.Award;
            result += DeserializeMember(data, data.ContainsKey("0") ? "0" : "Award", ref valueAward);
            model.Award = valueAward;
            var valuePosition = model.Position;
            result += DeserializeMember(data, data.ContainsKey("1") ? "1" : "Position", ref valuePosition);
            model.Position = valuePosition;
            var valueAngle = model.Angle;
            result += DeserializeMember(data, data.ContainsKey("2") ? "2" : "Angle", ref valueAngle);
            model.Angle = valueAngle;
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new ParkingMania2.Economy.Award.AwardWorldHolder();
        }
    }
}
