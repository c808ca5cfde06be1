using System.Collections.Generic;
using FullSerializer;
using UnityEngine;

namespace ParkingMania2.Economy.Persistance.Prefs
{
	/// <summary>
	/// Keeps the save in PlayerPrefs as one JSON object holding every key. Writes stay in memory until
	/// SaveAll; SaveRawFsData and DeleteAll reach PlayerPrefs at once. A stored save that cannot be
	/// parsed holds every key and throws when one is read, until SaveAll replaces it.
	/// </summary>
	public class PrefsPersistanceStorage : IPersistanceStorage
	{
		/// <summary>
		/// The PlayerPrefs key the save is kept under.
		/// </summary>
		public const string PrefsKey = "Save";

		private Dictionary<string, fsData> _values;
		private bool _unreadable;

		private Dictionary<string, fsData> Values
		{
			get
			{
				if (_values == null)
				{
					var data = fsData.Null;
					if (PlayerPrefs.HasKey(PrefsKey))
						_unreadable = !TryGetRawSavedFsData(PlayerPrefs.GetString(PrefsKey), "local save", ref data);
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
			return Values.ContainsKey(key) || _unreadable;
		}

		public fsData ReadFsData(string key)
		{
			fsData value;
			if (_unreadable)
				throw new System.FormatException("The local save cannot be parsed");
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
			_unreadable = false;
			PlayerPrefs.DeleteKey(PrefsKey);
			PlayerPrefs.Save();
		}

		public void SaveAll()
		{
			PlayerPrefs.SetString(PrefsKey, fsJsonPrinter.CompressedJson(new fsData(Values)));
			_unreadable = false;
			PlayerPrefs.Save();
		}
	}
}
