// Small replacement for FullSerializer, written from the game's calls: converters bound to one exact model type.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    /// <summary>A converter for exactly ModelType; fsSerializer finds these through fsConverterRegistrar.</summary>
    public abstract class fsDirectConverter : fsBaseConverter
    {
        public abstract Type ModelType { get; }

        /// <summary>Reads name into value, starting from its current value; an absent member leaves it and warns.</summary>
        protected fsResult DeserializeMember<T>(Dictionary<string, fsData> data, string name, ref T value)
        {
            return ReadMember(data, name, ref value);
        }
    }

    public abstract class fsDirectConverter<TModel> : fsDirectConverter
    {
        public override Type ModelType { get { return typeof(TModel); } }

        public sealed override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            var members = new Dictionary<string, fsData>(StringComparer.Ordinal);
            var result = DoSerialize((TModel)instance, members);
            serialized = new fsData(members);
            return result;
        }

        public sealed override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            if (!data.IsDictionary) return fsResult.Fail(typeof(TModel).Name + " expects an object, got " + data.Type);
            var model = (TModel)instance;
            var result = DoDeserialize(data.AsDictionary, ref model);
            instance = model;
            return result;
        }

        protected abstract fsResult DoSerialize(TModel model, Dictionary<string, fsData> serialized);

        protected abstract fsResult DoDeserialize(Dictionary<string, fsData> data, ref TModel model);
    }
}
