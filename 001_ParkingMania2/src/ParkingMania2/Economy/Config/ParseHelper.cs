/*
 * Converts config text into numbers, booleans, ids, lists and enum values, substituting a default
 * instead of throwing when text does not parse. The list parsers drop trailing empty entries and
 * parse the rest one by one. The enum parsers strip underscores and defer to EnumManager, which
 * matches member names case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;

namespace ParkingMania2.Economy.Config
{
	public static class ParseHelper
	{
		public static string ParseId(string s)
		{
			return ParseId(s, string.Empty);
		}

		public static string ParseId(string s, string defaultValue)
		{
			return s.Trim();
		}

		public static int ParseInt(this string s)
		{
			return ParseInt(s, 0);
		}

		public static int ParseInt(string s, int defaultValue)
		{
			int value;
			// int.TryParse here uses the current culture, unlike the float parsers below.
			return int.TryParse(s, out value) ? value : defaultValue;
		}

		public static long ParseLong(this string s)
		{
			return ParseLong(s, 0L);
		}

		public static long ParseLong(string s, long defaultValue)
		{
			long value;
			return long.TryParse(s, out value) ? value : defaultValue;
		}

		public static ulong ParseULong(string s)
		{
			return ParseULong(s, 0UL);
		}

		public static ulong ParseULong(string s, ulong defaultValue)
		{
			ulong value;
			return ulong.TryParse(s, out value) ? value : defaultValue;
		}

		public static float ParseFloat(string s)
		{
			return ParseFloat(s, 0f);
		}

		public static float ParsePersent(string s)
		{
			return ParsePersent(s, 0f);
		}

		public static float ParseFloat(string s, float defaultValue)
		{
			float value;
			// NumberStyles.Any with the invariant culture accepts a dot decimal point and comma
			// group separators, so "1,000.5" reads as 1000.5 regardless of device locale.
			if (float.TryParse(s, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out value))
			{
				return value;
			}
			return defaultValue;
		}

		public static float ParsePersent(string s, float defaultValue)
		{
			float value;
			// The default is divided as well: "25" gives 0.25, and unparsable text with default 50
			// gives 0.5.
			return (float.TryParse(s, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out value) ? value : defaultValue) / 100;
		}

		public static bool ParseBool(string s)
		{
			return ParseBool(s, false);
		}

		/// <summary>
		/// Accepts yes/no and true/false in any case with surrounding spaces; anything else, such
		/// as "1", returns the default.
		/// </summary>
		public static bool ParseBool(string s, bool defaultValue)
		{
			if (string.IsNullOrEmpty(s))
			{
				return defaultValue;
			}
			s = s.ToLower().Trim();
			if ("yes".Equals(s))
			{
				return true;
			}
			if ("no".Equals(s))
			{
				return false;
			}
			bool res;
			return bool.TryParse(s, out res) ? res : defaultValue;
		}

		public static List<string> ParseIdList(this string values)
		{
			// Splitting on ',' and ';' drops empty pieces, but a blank piece like " " survives and
			// is trimmed to an empty id.
			return ParseIdList((values ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
		}

		public static List<string> ParseIdList(params string[] values)
		{
			var res = new List<string>();
			if (values == null)
			{
				return res;
			}
			// Only trailing null or empty entries are removed; inner ones still reach ParseId.
			var endIndex = values.Length - 1;
			while (endIndex >= 0 && string.IsNullOrEmpty(values[endIndex]))
			{
				endIndex--;
			}
			for (int i = 0; i <= endIndex; i++)
			{
				res.Add(ParseId(values[i]));
			}
			return res;
		}

		public static List<float> ParseFloatList(params string[] values)
		{
			// Inner empty strings parse to 0, so ParseFloatList("1", "", "2", "") yields [1, 0,
			// 2].
			var endIndex = values.Length - 1;
			while (endIndex >= 0 && string.IsNullOrEmpty(values[endIndex]))
			{
				endIndex--;
			}
			var res = new List<float>();
			for (int i = 0; i <= endIndex; i++)
			{
				res.Add(ParseFloat(values[i]));
			}
			return res;
		}

		public static List<float> ParsePersentList(string values)
		{
			return ParsePersentList((values ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
		}

		public static List<float> ParsePersentList(params string[] values)
		{
			var endIndex = values.Length - 1;
			while (endIndex >= 0 && string.IsNullOrEmpty(values[endIndex]))
			{
				endIndex--;
			}
			var res = new List<float>();
			for (int i = 0; i <= endIndex; i++)
			{
				res.Add(ParsePersent(values[i]));
			}
			return res;
		}

		public static List<long> ParseLongList(params string[] values)
		{
			var endIndex = values.Length - 1;
			while (endIndex >= 0 && string.IsNullOrEmpty(values[endIndex]))
			{
				endIndex--;
			}
			var res = new List<long>();
			for (int i = 0; i <= endIndex; i++)
			{
				res.Add(ParseLong(values[i]));
			}
			return res;
		}

		public static List<ulong> ParseULongList(params string[] values)
		{
			var endIndex = values.Length - 1;
			while (endIndex >= 0 && string.IsNullOrEmpty(values[endIndex]))
			{
				endIndex--;
			}
			var res = new List<ulong>();
			for (int i = 0; i <= endIndex; i++)
			{
				res.Add(ParseULong(values[i]));
			}
			return res;
		}

		public static List<T> ParseEnumValueList<T>(params string[] values)
		{
			// A null array becomes an empty list.
			return ParseEnumValueList<T>(values == null ? new List<string>() : values.ToList());
		}

		public static List<T> ParseEnumValueList<T>(this List<string> values)
		{
			var endIndex = values.Count - 1;
			while (endIndex >= 0 && string.IsNullOrEmpty(values[endIndex]))
			{
				endIndex--;
			}
			var res = new List<T>();
			for (int i = 0; i <= endIndex; i++)
			{
				res.Add(ParseEnumValue<T>(values[i]));
			}
			return res;
		}

		public static T ParseEnumValue<T>(string s, T defaultValue = default(T))
		{
			if (string.IsNullOrEmpty(s))
			{
				return defaultValue;
			}
			// Underscores are removed before matching, so "light_weight" matches the member
			// LightWeight.
			s = s.Replace("_", string.Empty).Trim();
			return EnumManager.Parse(s, defaultValue);
		}

		public static ItemType ParseItemType(this string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return ItemType.None;
			}
			s = s.Replace("_", string.Empty).Trim();
			// No default is passed, so unrecognized text yields the enum's zero value from
			// EnumInfo, while empty text yields ItemType.None above.
			return (ItemType)EnumManager.Parse(typeof(ItemType), s);
		}

		public static ItemKind ParseItemKind(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return ItemKind.None;
			}
			s = s.Replace("_", string.Empty).Trim();
			return (ItemKind)EnumManager.Parse(typeof(ItemKind), s);
		}

		public static Difficulty ParseDifficulty(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				// Empty text gives Easy, but unrecognized text gives the Difficulty value numbered
				// 0, which may be a different member.
				return Difficulty.Easy;
			}
			s = s.Replace("_", string.Empty).Trim();
			return (Difficulty) EnumManager.Parse(typeof(Difficulty), s);
		}

		public static UpgradeType ParseUpgradeType(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return UpgradeType.None;
			}
			s = s.Replace("_", string.Empty).Trim();
			return (UpgradeType)EnumManager.Parse(typeof(UpgradeType), s);
		}

		public static VehicleKind ParseVehicleKind(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				// Same split as above: empty text gives LightWeight, unrecognized text gives the
				// zero value.
				return VehicleKind.LightWeight;
			}
			s = s.Replace("_", string.Empty).Trim();
			return (VehicleKind)EnumManager.Parse(typeof(VehicleKind), s);
		}
	}
}
