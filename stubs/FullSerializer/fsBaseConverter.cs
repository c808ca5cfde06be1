// Small replacement for FullSerializer, written from the game's calls: the converter base with the member helpers the generated converters use.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    public abstract class fsBaseConverter
    {
        /// <summary>The serializer that owns this converter; members are written and read through it.</summary>
        public fsSerializer Serializer;

        /// <summary>A new object to read into: the type's parameterless constructor, or a blank object.</summary>
        public virtual object CreateInstance(fsData data, Type storageType)
        {
            return fsSerializer.CreateDefault(storageType);
        }

        public abstract fsResult TrySerialize(object instance, out fsData serialized, Type storageType);

        public abstract fsResult TryDeserialize(fsData data, ref object instance, Type storageType);

        /// <summary>Writes value under name; a runtime type other than T is recorded as "$type".</summary>
        protected fsResult SerializeMember<T>(Dictionary<string, fsData> data, string name, T value)
        {
            fsData memberData;
            var result = Serializer.TrySerialize(typeof(T), value, out memberData);
            if (result.Succeeded) data[name] = memberData;
            return result;
        }

        /// <summary>Reads name as T into a fresh value; an absent member gives default(T) and a warning.</summary>
        protected fsResult DeserializeMember<T>(Dictionary<string, fsData> data, string name, out T value)
        {
            value = default(T);
            return ReadMember(data, name, ref value);
        }

        /// <summary>Reads name as the given type (null: the type its "$type" names) into a fresh object.</summary>
        protected fsResult DeserializeMember(Dictionary<string, fsData> data, string name, Type type, out object value)
        {
            value = null;
            fsData memberData;
            if (!data.TryGetValue(name, out memberData)) return fsResult.Warn("Member \"" + name + "\" is missing");
            return Serializer.TryDeserialize(memberData, type ?? typeof(object), ref value);
        }

        /// <summary>The object read back as the member's type; the current value stays if it cannot be.</summary>
        protected T Cast<T>(T current, object value)
        {
            if (value is T) return (T)value;
            if (value == null) return current;
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.IsEnum) return (T)Enum.ToObject(target, value);
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                    return (T)Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception) { }
            return current;
        }

        /// <summary>Reads name into value, starting from value; an absent member leaves it and warns.</summary>
        internal fsResult ReadMember<T>(Dictionary<string, fsData> data, string name, ref T value)
        {
            fsData memberData;
            if (!data.TryGetValue(name, out memberData)) return fsResult.Warn("Member \"" + name + "\" is missing");
            object instance = value;
            var result = Serializer.TryDeserialize(memberData, typeof(T), ref instance);
            if (instance is T || (instance == null && !typeof(T).IsValueType)) value = (T)instance;
            return result;
        }
    }
}
