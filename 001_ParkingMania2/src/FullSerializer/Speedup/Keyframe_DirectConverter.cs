/*
 * Converts a Unity Keyframe to and from a dictionary of four named float members. DoSerialize
 * writes time, value, inTangent and outTangent under those names, DoDeserialize reads the same
 * four keys back into the struct passed by ref, and CreateInstance supplies the empty struct that
 * the reader then fills.
 */
namespace FullSerializer.Internal.DirectConverters {
    /// <summary>
    /// Writes one curve key as its time, value and the two tangents; AnimationCurve_DirectConverter
    /// writes its keys through this.
    /// </summary>
    public class Keyframe_DirectConverter : fsDirectConverter<UnityEngine.Keyframe> {
        protected override fsResult DoSerialize(UnityEngine.Keyframe model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            // Each member's result is added to this one, so a failing member does not stop the
            // remaining members from being written, and the returned result carries every member's
            // outcome.
            var result = fsResult.Success;

            result += SerializeMember(serialized, "time", model.time);
            result += SerializeMember(serialized, "value", model.value);
            result += SerializeMember(serialized, "inTangent", model.inTangent);
            result += SerializeMember(serialized, "outTangent", model.outTangent);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.Keyframe model) {
            var result = fsResult.Success;

            // Each member passes through a local because a property cannot be passed as an out
            // argument. The local is then assigned back to the struct.
            var _time = model.time;
            result += DeserializeMember(data, "time", out _time);
            model.time = _time;
            var _value = model.value;
            result += DeserializeMember(data, "value", out _value);
            model.value = _value;
            var _inTangent = model.inTangent;
            result += DeserializeMember(data, "inTangent", out _inTangent);
            model.inTangent = _inTangent;
            var _outTangent = model.outTangent;
            result += DeserializeMember(data, "outTangent", out _outTangent);
            model.outTangent = _outTangent;

            return result;
        }

        /// <summary>
        /// Returns a default Keyframe, whose four members DoDeserialize sets afterwards.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new UnityEngine.Keyframe();
        }
    }
}
