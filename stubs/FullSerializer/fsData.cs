// Small replacement for FullSerializer, written from the game's calls: one JSON value and its kinds.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    public enum fsDataType { Array, Object, Double, Int64, Boolean, String, Null }

    /// <summary>A JSON value: null, bool, double, long, string, list or string-keyed object.</summary>
    public sealed class fsData
    {
        private object _value;

        public fsData() { _value = null; }
        public fsData(bool value) { _value = value; }
        public fsData(double value) { _value = value; }
        public fsData(long value) { _value = value; }
        public fsData(string value) { _value = value; }
        public fsData(List<fsData> list) { _value = list; }
        public fsData(Dictionary<string, fsData> dict) { _value = dict; }

        /// <summary>
        /// Each read gives a new instance in this stub, where FullSerializer's fsData.Null is one
        /// shared instance.
        /// </summary>
        public static fsData Null { get { return new fsData(); } }

        public static fsData CreateDictionary() { return new fsData(new Dictionary<string, fsData>(StringComparer.Ordinal)); }

        public fsDataType Type
        {
            get
            {
                if (_value == null) return fsDataType.Null;
                if (_value is double) return fsDataType.Double;
                if (_value is long) return fsDataType.Int64;
                if (_value is bool) return fsDataType.Boolean;
                if (_value is string) return fsDataType.String;
                if (_value is List<fsData>) return fsDataType.Array;
                return fsDataType.Object;
            }
        }

        public bool IsNull { get { return _value == null; } }
        public bool IsDouble { get { return _value is double; } }
        public bool IsInt64 { get { return _value is long; } }
        public bool IsBool { get { return _value is bool; } }
        public bool IsString { get { return _value is string; } }
        public bool IsList { get { return _value is List<fsData>; } }
        public bool IsDictionary { get { return _value is Dictionary<string, fsData>; } }

        public double AsDouble { get { return Cast<double>(); } }
        public long AsInt64 { get { return Cast<long>(); } }
        public bool AsBool { get { return Cast<bool>(); } }
        public string AsString { get { return Cast<string>(); } }
        public List<fsData> AsList { get { return Cast<List<fsData>>(); } }
        public Dictionary<string, fsData> AsDictionary { get { return Cast<Dictionary<string, fsData>>(); } }

        private T Cast<T>()
        {
            if (_value is T) return (T)_value;
            throw new InvalidCastException("fsData holds " + Type + ", not " + typeof(T).Name);
        }

        public override string ToString() { return fsJsonPrinter.CompressedJson(this); }
    }
}
