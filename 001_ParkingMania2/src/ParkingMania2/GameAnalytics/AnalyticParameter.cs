/*
 * An immutable key, type tag and value. The typed constructors set the tag, and FormattedValue
 * converts the stored object to the tag's type with Convert.ChangeType. The typed getters then
 * unbox that result.
 */
namespace ParkingMania2.GameAnalytics
{
	using System;

	public class AnalyticParameter
	{
		public readonly string Key;
		public readonly AnalyticParameterType ParameterType;
		public readonly object Value;

		public AnalyticParameter(string key, string value) : this(key, AnalyticParameterType.String, value)
		{
			
		}

		public AnalyticParameter(string key, bool value) : this(key, AnalyticParameterType.Boolean, value)
		{

		}

		public AnalyticParameter(string key, long value) : this(key, AnalyticParameterType.Int64, value)
		{

		}

		public AnalyticParameter(string key, double value) : this(key, AnalyticParameterType.Double, value)
		{

		}

		public AnalyticParameter(string key, AnalyticParameterType parameterType, object value)
		{
			Key = key;
			ParameterType = parameterType;
			Value = value;
		}

		public object FormattedValue
		{
			get
			{
				switch (ParameterType)
				{
					case AnalyticParameterType.Boolean:
						// Conversion follows the tag rather than the stored type. For example, the
						// string "42" tagged Int64 yields 42L, and a value that cannot be
						// converted throws.
						return Convert.ChangeType(Value, TypeCode.Boolean);

					case AnalyticParameterType.Int64:
						return Convert.ChangeType(Value, TypeCode.Int64);

					case AnalyticParameterType.Double:
						return Convert.ChangeType(Value, TypeCode.Double);

					default:
						// String and any other tag fall through here. ToString is used, and a null
						// value stays null.
						return Value == null ? null : Value.ToString();
				}
			}
		}

		/// <summary>
		/// Each getter is a direct cast, so it works only for the matching tag. For example,
		/// IntegerValue on a Double tag throws InvalidCastException because a boxed double cannot
		/// be cast to long.
		/// </summary>
		public string StringValue
		{
			get
			{
				return (string)FormattedValue;
			}
		}

		public long IntegerValue
		{
			get
			{
				return (long)FormattedValue;
			}
		}

		public bool BooleanValue
		{
			get
			{
				return (bool)FormattedValue;
			}
		}

		public double DoubleValue
		{
			get
			{
				return (double)FormattedValue;
			}
		}
	}
}
