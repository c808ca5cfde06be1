using System.Collections.Generic;
using FullSerializer;
using UnityEngine;

namespace ParkingMania2.Economy.Persistance.Prefs
{
	/// <summary>
	/// Keeps the save in PlayerPrefs as one JSON object holding every key. Writes stay in memory until
	/// SaveAll; SaveRawFsData and DeleteAll reach PlayerPrefs at once. A stored save that cannot be
	/// parsed reads as empty, and the next SaveAll replaces it.
	/// </summary>
	public class PrefsPersistanceStorage : IPersistanceStorage
	{
		/// <summary>
		/// The PlayerPrefs key the save is kept under.
		/// </summary>
		public const string PrefsKey = "Save";

		private Dictionary<string, fsData> _values;

		private Dictionary<string, fsData> Values
		{
			get
			{
				if (_values == null)
				{
					var data = fsData.Null;
					if (PlayerPrefs.HasKey(PrefsKey))
						TryGetRawSavedFsData(PlayerPrefs.GetString(PrefsKey), "local save", ref data);
					_values = data.IsDictionary ? data.AsDictionary : new Dictionary<string, fsData>();
				}
				return _values;
			}
		}

		/// <summary>
		/// Parses a save as stored (locally or in the cloud). On failure logs it under saveName, leaves
		/// data as it was and returns false.
		/// </summary>
		public static bool TryGetRawSavedFsData(string rawSave, string saveName, ref fsData data)
		{
			fsData parsed;
			var result = fsJsonParser.Parse(rawSave ?? string.Empty, out parsed);
			if (result.Failed)
			{
				TorralioLogger.WarnFormat("The {0} cannot be parsed: {1}", saveName, result.FormattedWarningMessages);
				return false;
			}
			data = parsed;
			return true;
		}

		public bool HasString(string key)
		{
			return Values.ContainsKey(key);
		}

		public fsData ReadFsData(string key)
		{
			fsData value;
			return Values.TryGetValue(key, out value) ? value : fsData.Null;
		}

		/// <summary>
		/// The save is stored as one compact string, so pretty has no effect here.
		/// </summary>
		public void WriteFsData(string key, fsData value, bool pretty = false)
		{
			Values[key] = value;
		}

		/// <summary>
		/// Takes every member of a whole save (a JSON object) and stores it.
		/// </summary>
		public bool SaveRawFsData(fsData fsData)
		{
			if (fsData == null || !fsData.IsDictionary)
				return false;

			foreach (var pair in fsData.AsDictionary)
				Values[pair.Key] = pair.Value;
			SaveAll();
			return true;
		}

		public void DeleteAll()
		{
			_values = new Dictionary<string, fsData>();
			PlayerPrefs.DeleteKey(PrefsKey);
			PlayerPrefs.Save();
		}

		public void SaveAll()
		{
			PlayerPrefs.SetString(PrefsKey, fsJsonPrinter.CompressedJson(new fsData(Values)));
			PlayerPrefs.Save();
		}
	}
}
