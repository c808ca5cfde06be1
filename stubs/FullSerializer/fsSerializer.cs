// Small replacement for FullSerializer, written from the game's calls: objects to fsData and back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace FullSerializer
{
    /// <summary>
    /// Turns objects into fsData and back. A type with a direct converter (the ones fsConverterRegistrar
    /// lists) goes through it; primitives, enums, dates, arrays, lists and dictionaries are built in;
    /// any other type is written as its members (public fields, auto-properties with a public getter and
    /// any setter, and anything marked [fsProperty] or [SerializeField]; [fsIgnore] and [NonSerialized]
    /// stay out).
    /// A value whose runtime type is not the declared type carries "$type". Within one top-level call an
    /// object met twice is written once with "$id" and then as {"$ref": id}, so shared objects stay
    /// shared after reading back.
    /// </summary>
    public class fsSerializer
    {
        public const string TypeKey = "$type";
        public const string ContentKey = "$content";
        public const string IdKey = "$id";
        public const string RefKey = "$ref";

        private static readonly Dictionary<string, Type> _typesByName = new Dictionary<string, Type>();
        private static readonly Dictionary<Type, List<MemberInfo>> _membersByType = new Dictionary<Type, List<MemberInfo>>();

        private readonly Dictionary<Type, fsDirectConverter> _directConverters = new Dictionary<Type, fsDirectConverter>();
        private readonly List<fsObjectProcessor> _processors = new List<fsObjectProcessor>();
        private readonly Dictionary<Type, List<fsObjectProcessor>> _processorsByType = new Dictionary<Type, List<fsObjectProcessor>>();

        // State of the current top-level call.
        private int _depth;
        private readonly Dictionary<object, int> _writtenIds = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        private readonly Dictionary<int, fsData> _writtenData = new Dictionary<int, fsData>();
        private readonly HashSet<int> _referencedIds = new HashSet<int>();
        private readonly Dictionary<string, object> _readObjects = new Dictionary<string, object>();
        private readonly Dictionary<string, fsData> _readNodes = new Dictionary<string, fsData>();

        /// <summary>Picks up the converters named by fsConverterRegistrar, wherever it is loaded.</summary>
        public fsSerializer()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var registrar = assembly.GetType("FullSerializer.fsConverterRegistrar", false);
                var list = registrar == null ? null : registrar.GetField("Converters")?.GetValue(null) as List<Type>;
                if (list == null) continue;
                foreach (var converterType in list)
                {
                    // Only fsDirectConverter types are taken from the registrar here, and any
                    // other type in the list is skipped; the library's serializer also registers
                    // plain fsConverter types from that list.
                    if (!typeof(fsDirectConverter).IsAssignableFrom(converterType) || converterType.IsAbstract) continue;
                    var converter = (fsDirectConverter)Activator.CreateInstance(converterType);
                    converter.Serializer = this;
                    _directConverters[converter.ModelType] = converter;
                }
            }
        }

        public void AddProcessor(fsObjectProcessor processor)
        {
            _processors.Add(processor);
            _processorsByType.Clear();
        }

        #region Writing

        public fsResult TrySerialize(Type storageType, object instance, out fsData data)
        {
            _depth++;
            try
            {
                return Write(storageType, instance, out data);
            }
            finally
            {
                if (--_depth == 0)
                {
                    fsData written;
                    foreach (var id in _referencedIds)
                        if (_writtenData.TryGetValue(id, out written)) written.AsDictionary[IdKey] = new fsData(id.ToString(CultureInfo.InvariantCulture));
                    _writtenIds.Clear();
                    _writtenData.Clear();
                    _referencedIds.Clear();
                }
            }
        }

        private fsResult Write(Type storageType, object instance, out fsData data)
        {
            data = new fsData();
            if (instance == null) return fsResult.Success;
            // Only OnBeforeSerialize runs while writing in this stub; the library's serializer
            // also calls each processor's OnAfterSerialize once the data has been built.
            foreach (var processor in GetProcessors(instance.GetType())) processor.OnBeforeSerialize(storageType, ref instance);
            if (instance == null) return fsResult.Success;
            var type = instance.GetType();

            bool tracked = IsTracked(type);
            int id = -1;
            if (tracked && _writtenIds.TryGetValue(instance, out id))
            {
                _referencedIds.Add(id);
                data = fsData.CreateDictionary();
                data.AsDictionary[RefKey] = new fsData(id.ToString(CultureInfo.InvariantCulture));
                return fsResult.Success;
            }
            if (tracked) _writtenIds[instance] = id = _writtenIds.Count;

            var result = WriteValue(type, instance, out data);
            if (result.Failed) return result;
            if (tracked) _writtenData[id] = data;

            if (type != storageType && Nullable.GetUnderlyingType(storageType) != type && !IsPlain(type))
            {
                var marked = new Dictionary<string, fsData>(StringComparer.Ordinal) { { TypeKey, new fsData(type.FullName) } };
                if (data.IsDictionary)
                {
                    foreach (var pair in data.AsDictionary) marked[pair.Key] = pair.Value;
                    data.AsDictionary.Clear();
                    foreach (var pair in marked) data.AsDictionary[pair.Key] = pair.Value;
                }
                else
                {
                    marked[ContentKey] = data;
                    data = new fsData(marked);
                }
            }
            return result;
        }

        private fsResult WriteValue(Type type, object instance, out fsData data)
        {
            data = new fsData();
            fsDirectConverter converter;
            if (instance is fsData) { data = (fsData)instance; return fsResult.Success; }
            if (_directConverters.TryGetValue(type, out converter)) return converter.TrySerialize(instance, out data, type);
            if (IsPlain(type)) return WritePlain(instance, out data);

            var result = fsResult.Success;
            if (type.IsArray || GenericInterface(type, typeof(ICollection<>)) != null && GenericInterface(type, typeof(IDictionary<,>)) == null)
            {
                var itemType = type.IsArray ? type.GetElementType() : GenericInterface(type, typeof(ICollection<>)).GetGenericArguments()[0];
                var list = new List<fsData>();
                foreach (var item in (IEnumerable)instance)
                {
                    fsData itemData;
                    result += Write(itemType, item, out itemData);
                    list.Add(itemData);
                }
                data = new fsData(list);
                return result;
            }

            var dictionaryType = GenericInterface(type, typeof(IDictionary<,>));
            if (dictionaryType != null)
            {
                var args = dictionaryType.GetGenericArguments();
                var entries = new List<KeyValuePair<fsData, fsData>>();
                foreach (var entry in (IEnumerable)instance)
                {
                    var entryType = entry.GetType();
                    fsData keyData, valueData;
                    result += Write(args[0], entryType.GetProperty("Key").GetValue(entry), out keyData);
                    result += Write(args[1], entryType.GetProperty("Value").GetValue(entry), out valueData);
                    entries.Add(new KeyValuePair<fsData, fsData>(keyData, valueData));
                }
                if (entries.All(e => e.Key.IsString))
                {
                    data = fsData.CreateDictionary();
                    foreach (var entry in entries) data.AsDictionary[entry.Key.AsString] = entry.Value;
                }
                else
                {
                    data = new fsData(entries.Select(e => new fsData(new Dictionary<string, fsData>(StringComparer.Ordinal)
                        { { "Key", e.Key }, { "Value", e.Value } })).ToList());
                }
                return result;
            }

            data = fsData.CreateDictionary();
            foreach (var member in GetMembers(type))
            {
                fsData memberData;
                result += Write(MemberType(member), GetValue(member, instance), out memberData);
                // Members are keyed only by their declared name here; the library uses the name
                // given to [fsProperty] instead, when the attribute has one.
                data.AsDictionary[member.Name] = memberData;
            }
            return result;
        }

        private static fsResult WritePlain(object instance, out fsData data)
        {
            if (instance is bool) data = new fsData((bool)instance);
            else if (instance is string) data = new fsData((string)instance);
            else if (instance is char) data = new fsData(instance.ToString());
            else if (instance is Enum) data = new fsData(instance.ToString());
            else if (instance is DateTime) data = new fsData(((DateTime)instance).ToString("o", CultureInfo.InvariantCulture));
            else if (instance is TimeSpan) data = new fsData(((TimeSpan)instance).ToString("c", CultureInfo.InvariantCulture));
            // A float is written by its shortest text, so 0.1f is saved as 0.1.
            else if (instance is float) data = new fsData(double.Parse(((float)instance).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
            else if (instance is double || instance is decimal || instance is ulong && (ulong)instance > long.MaxValue)
                data = new fsData(Convert.ToDouble(instance, CultureInfo.InvariantCulture));
            else data = new fsData(Convert.ToInt64(instance, CultureInfo.InvariantCulture));
            return fsResult.Success;
        }

        #endregion

        #region Reading

        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            if (_depth++ == 0) CollectIds(data);
            try
            {
                return Read(data, storageType, ref result);
            }
            catch (Exception e)
            {
                return fsResult.Fail("Reading " + storageType + " threw " + e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                if (--_depth == 0)
                {
                    _readObjects.Clear();
                    _readNodes.Clear();
                }
            }
        }

        private void CollectIds(fsData data)
        {
            if (data.IsList) foreach (var item in data.AsList) CollectIds(item);
            if (!data.IsDictionary) return;
            fsData id;
            if (data.AsDictionary.TryGetValue(IdKey, out id) && id.IsString) _readNodes[id.AsString] = data;
            foreach (var member in data.AsDictionary.Values) CollectIds(member);
        }

        private fsResult Read(fsData data, Type storageType, ref object result)
        {
            if (data.IsNull)
            {
                if (!storageType.IsValueType || Nullable.GetUnderlyingType(storageType) != null) result = null;
                return fsResult.Success;
            }

            var outcome = fsResult.Success;
            var type = Nullable.GetUnderlyingType(storageType) ?? storageType;
            string id = null;
            if (data.IsDictionary)
            {
                var members = data.AsDictionary;
                fsData special;
                if (members.TryGetValue(RefKey, out special) && special.IsString)
                {
                    object known;
                    if (_readObjects.TryGetValue(special.AsString, out known)) { result = known; return outcome; }
                    fsData node;
                    if (_readNodes.TryGetValue(special.AsString, out node)) return Read(node, storageType, ref result);
                    return fsResult.Warn("No object with " + IdKey + " " + special.AsString);
                }
                if (members.TryGetValue(IdKey, out special) && special.IsString)
                {
                    id = special.AsString;
                    object known;
                    if (_readObjects.TryGetValue(id, out known)) { result = known; return outcome; }
                }
                // Only "$ref", "$id", "$type" and "$content" are treated as special keys here, so
                // a "$version" entry is never read; the library uses that key to migrate data of
                // versioned types.
                if (members.TryGetValue(TypeKey, out special))
                {
                    var named = special.IsString ? FindType(special.AsString) : null;
                    if (named == null) outcome += fsResult.Warn("Unknown " + TypeKey + " " + special + "; read as " + type);
                    else if (!storageType.IsAssignableFrom(named)) outcome += fsResult.Warn(named + " is not a " + storageType + "; read as " + type);
                    else type = named;
                    if (members.TryGetValue(ContentKey, out special)) data = special;
                }
            }

            outcome += ReadValue(data, type, id, ref result);
            if (result != null)
                foreach (var processor in GetProcessors(result.GetType())) processor.OnAfterDeserialize(storageType, ref result);
            return outcome;
        }

        private fsResult ReadValue(fsData data, Type type, string id, ref object result)
        {
            fsDirectConverter converter;
            if (type == typeof(fsData)) { result = data; return fsResult.Success; }
            if (_directConverters.TryGetValue(type, out converter))
            {
                if (result == null || result.GetType() != type) result = converter.CreateInstance(data, type);
                Remember(id, result);
                return converter.TryDeserialize(data, ref result, type);
            }
            if (IsPlain(type) || type == typeof(object)) return ReadPlain(data, type, ref result);

            var read = fsResult.Success;
            if (type.IsArray)
            {
                if (!data.IsList) return fsResult.Fail(type + " expects an array, got " + data.Type);
                var itemType = type.GetElementType();
                var array = Array.CreateInstance(itemType, data.AsList.Count);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = null;
                    read += Read(data.AsList[i], itemType, ref item);
                    array.SetValue(item, i);
                }
                result = array;
                return read;
            }

            var dictionaryType = GenericInterface(type, typeof(IDictionary<,>));
            var collectionType = GenericInterface(type, typeof(ICollection<>));
            if (dictionaryType == null && collectionType != null)
            {
                if (!data.IsList) return fsResult.Fail(type + " expects an array, got " + data.Type);
                var itemType = collectionType.GetGenericArguments()[0];
                if (result == null || result.GetType() != type && !type.IsInterface) result = CreateDefault(type);
                collectionType.GetMethod("Clear").Invoke(result, null);
                var add = collectionType.GetMethod("Add");
                foreach (var itemData in data.AsList)
                {
                    object item = null;
                    read += Read(itemData, itemType, ref item);
                    add.Invoke(result, new[] { item });
                }
                return read;
            }

            if (dictionaryType != null)
            {
                var args = dictionaryType.GetGenericArguments();
                var entries = new List<KeyValuePair<fsData, fsData>>();
                if (data.IsDictionary)
                    entries.AddRange(data.AsDictionary.Select(p => new KeyValuePair<fsData, fsData>(new fsData(p.Key), p.Value)));
                else if (data.IsList && data.AsList.All(e => e.IsDictionary && e.AsDictionary.ContainsKey("Key") && e.AsDictionary.ContainsKey("Value")))
                    entries.AddRange(data.AsList.Select(e => new KeyValuePair<fsData, fsData>(e.AsDictionary["Key"], e.AsDictionary["Value"])));
                else return fsResult.Fail(type + " expects an object or a list of Key/Value pairs, got " + data.Type);
                if (result == null || result.GetType() != type && !type.IsInterface) result = CreateDefault(type);
                GenericInterface(type, typeof(ICollection<>)).GetMethod("Clear").Invoke(result, null);
                var indexer = dictionaryType.GetProperty("Item");
                foreach (var entry in entries)
                {
                    object key = null, value = null;
                    read += Read(entry.Key, args[0], ref key);
                    read += Read(entry.Value, args[1], ref value);
                    if (key != null) indexer.SetValue(result, value, new[] { key });
                }
                return read;
            }

            if (!data.IsDictionary) return fsResult.Fail(type + " expects an object, got " + data.Type);
            if (result == null || result.GetType() != type)
            {
                if (type.IsAbstract || type.IsInterface) return fsResult.Fail("Cannot create " + type + " without " + TypeKey);
                result = CreateDefault(type);
            }
            Remember(id, result);
            foreach (var member in GetMembers(type))
            {
                fsData memberData;
                // Members are looked up by their declared name, so data written under a name given
                // by [fsProperty] is not found here, unlike in the library.
                if (!data.AsDictionary.TryGetValue(member.Name, out memberData)) continue;
                var value = GetValue(member, result);
                read += Read(memberData, MemberType(member), ref value);
                SetValue(member, result, value);
            }
            return read;
        }

        private static fsResult ReadPlain(fsData data, Type type, ref object result)
        {
            try
            {
                if (type == typeof(object))
                {
                    if (data.IsBool) result = data.AsBool;
                    else if (data.IsInt64) result = data.AsInt64;
                    else if (data.IsDouble) result = data.AsDouble;
                    else if (data.IsString) result = data.AsString;
                    else return fsResult.Fail("Cannot read " + data.Type + " as object without " + TypeKey);
                }
                else if (type == typeof(bool) && data.IsBool) result = data.AsBool;
                else if (type == typeof(string) && data.IsString) result = data.AsString;
                else if (type == typeof(char) && data.IsString && data.AsString.Length == 1) result = data.AsString[0];
                else if (type.IsEnum && data.IsString) result = Enum.Parse(type, data.AsString);
                else if (type.IsEnum && data.IsInt64) result = Enum.ToObject(type, data.AsInt64);
                else if (type == typeof(DateTime) && data.IsString)
                    result = DateTime.Parse(data.AsString, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                else if (type == typeof(TimeSpan) && data.IsString) result = TimeSpan.Parse(data.AsString, CultureInfo.InvariantCulture);
                else if (data.IsInt64 || data.IsDouble)
                    result = Convert.ChangeType(data.IsInt64 ? (object)data.AsInt64 : data.AsDouble, type, CultureInfo.InvariantCulture);
                else return fsResult.Fail("Cannot read " + data.Type + " as " + type);
                return fsResult.Success;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
            {
                return fsResult.Fail("Cannot read " + data + " as " + type + ": " + e.Message);
            }
        }

        private void Remember(string id, object instance)
        {
            if (id != null) _readObjects[id] = instance;
        }

        #endregion

        #region Types and members

        /// <summary>A new object of the type: its parameterless constructor if it has one, else a blank object.</summary>
        internal static object CreateDefault(Type type)
        {
            if (type.IsInterface && type.IsGenericType)
            {
                var args = type.GetGenericArguments();
                type = args.Length == 2 ? typeof(Dictionary<,>).MakeGenericType(args) : typeof(List<>).MakeGenericType(args);
            }
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>The type a "$type" entry names, looked for in every loaded assembly.</summary>
        private static Type FindType(string name)
        {
            lock (_typesByName)
            {
                Type type;
                if (_typesByName.TryGetValue(name, out type)) return type;
                type = Type.GetType(name, false);
                if (type == null)
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                        if ((type = assembly.GetType(name, false)) != null) break;
                if (type != null) _typesByName[name] = type;
                return type;
            }
        }

        /// <summary>Values written as plain JSON: no members, no "$type", no "$id".</summary>
        private static bool IsPlain(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                   type == typeof(DateTime) || type == typeof(TimeSpan);
        }

        /// <summary>Objects whose identity is kept: class instances written as their members or by a direct converter.</summary>
        private bool IsTracked(Type type)
        {
            if (type.IsValueType || IsPlain(type) || type == typeof(fsData)) return false;
            return _directConverters.ContainsKey(type) || !type.IsArray && GenericInterface(type, typeof(ICollection<>)) == null;
        }

        private static Type GenericInterface(Type type, Type definition)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == definition) return type;
            return type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == definition);
        }

        private List<fsObjectProcessor> GetProcessors(Type type)
        {
            List<fsObjectProcessor> processors;
            if (!_processorsByType.TryGetValue(type, out processors))
                _processorsByType[type] = processors = _processors.Where(p => p.CanProcess(type)).ToList();
            return processors;
        }

        private static List<MemberInfo> GetMembers(Type type)
        {
            lock (_membersByType)
            {
                List<MemberInfo> members;
                if (_membersByType.TryGetValue(type, out members)) return members;
                members = new List<MemberInfo>();
                const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var field in t.GetFields(flags))
                        if (!field.IsDefined(typeof(CompilerGeneratedAttribute)) && !field.IsDefined(typeof(NonSerializedAttribute)) &&
                            (field.IsPublic || IsMarked(field)))
                            Add(members, field, field.FieldType);
                    foreach (var property in t.GetProperties(flags))
                        if (property.GetIndexParameters().Length == 0 && property.GetGetMethod(true) != null &&
                            property.GetSetMethod(true) != null &&
                            (property.GetGetMethod() != null && property.GetGetMethod().IsDefined(typeof(CompilerGeneratedAttribute)) || IsMarked(property)))
                            Add(members, property, property.PropertyType);
                }
                _membersByType[type] = members;
                return members;
            }
        }

        private static void Add(List<MemberInfo> members, MemberInfo member, Type memberType)
        {
            if (member.IsDefined(typeof(fsIgnoreAttribute), true) || typeof(Delegate).IsAssignableFrom(memberType)) return;
            if (members.Any(m => m.Name == member.Name)) return;
            members.Add(member);
        }

        private static bool IsMarked(MemberInfo member)
        {
            return member.IsDefined(typeof(fsPropertyAttribute), true) ||
                   member.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField");
        }

        private static Type MemberType(MemberInfo member)
        {
            return member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
        }

        private static object GetValue(MemberInfo member, object instance)
        {
            return member is FieldInfo ? ((FieldInfo)member).GetValue(instance) : ((PropertyInfo)member).GetValue(instance);
        }

        private static void SetValue(MemberInfo member, object instance, object value)
        {
            if (member is FieldInfo) ((FieldInfo)member).SetValue(instance, value);
            else ((PropertyInfo)member).SetValue(instance, value);
        }

        #endregion
    }
}
