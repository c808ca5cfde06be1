using System.Collections.Generic;
using FullSerializer;
using UnityEngine;

namespace ParkingMania2.Economy.Persistance
{
	/// <summary>
	/// Reads the data shipped with the game: each key is a JSON text asset in Resources. The shipped
	/// assets cannot be changed at run time, so a write only replaces the key's value in memory, for
	/// this run.
	/// </summary>
	public class ResourcesPersistanceStorage : IPersistanceStorage
	{
		private readonly Dictionary<string, fsData> _values = new Dictionary<string, fsData>();

		public bool HasString(string key)
		{
			return _values.ContainsKey(key) || Resources.Load<TextAsset>(key) != null;
		}

		public fsData ReadFsData(string key)
		{
			fsData value;
			if (_values.TryGetValue(key, out value))
				return value;

			var asset = Resources.Load<TextAsset>(key);
			value = fsData.Null;
			if (asset != null)
			{
				var result = fsJsonParser.Parse(asset.text, out value);
				if (result.Failed)
				{
					TorralioLogger.WarnFormat("Resource {0} cannot be parsed: {1}", key, result.FormattedWarningMessages);
					return fsData.Null;
				}
			}
			return value;
		}

		public void WriteFsData(string key, fsData value, bool pretty = false)
		{
			_values[key] = value;
		}

		public bool SaveRawFsData(fsData fsData)
		{
			if (fsData == null || !fsData.IsDictionary)
				return false;

			foreach (var pair in fsData.AsDictionary)
				_values[pair.Key] = pair.Value;
			return true;
		}

		public void DeleteAll()
		{
			_values.Clear();
		}

		/// <summary>
		/// Nothing to flush: written values live in memory only, over the shipped assets.
		/// </summary>
		public void SaveAll()
		{
		}
	}
}
