using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Persistance;
using UnityEngine;

namespace ParkingMania2.Engine
{
    /// <summary>
    /// Storage over the data the game ships in Resources: each key is the path of a JSON text
    /// asset. Resources cannot be written by a built game, so written values are kept for the
    /// session and read back before the shipped ones.
    /// </summary>
    public class ResourcesPersistanceStorage : IPersistanceStorage
    {
        private readonly Dictionary<string, fsData> _written = new Dictionary<string, fsData>();

        public bool HasString(string key)
        {
            return _written.ContainsKey(key) || Resources.Load<TextAsset>(key) != null;
        }

        /// <summary>
        /// A key without an asset, or an asset that is not valid JSON, reads as null data.
        /// </summary>
        public fsData ReadFsData(string key)
        {
            fsData data;
            if (_written.TryGetValue(key, out data))
                return data;

            var asset = Resources.Load<TextAsset>(key);
            if (asset == null)
                return fsData.Null;

            var result = fsJsonParser.Parse(asset.text, out data);
            if (result.Failed)
            {
                TorralioLogger.Warn("ResourcesPersistanceStorage: " + key + " is not valid JSON: " + result.FormattedWarningMessages);
                return fsData.Null;
            }
            return data;
        }

        public void WriteFsData(string key, fsData value, bool pretty = false)
        {
            _written[key] = value;
        }

        public bool SaveRawFsData(fsData fsData)
        {
            if (!fsData.IsDictionary)
                return false;
            foreach (var pair in fsData.AsDictionary)
            {
                _written[pair.Key] = pair.Value;
            }
            return true;
        }

        public void DeleteAll()
        {
            _written.Clear();
        }

        /// <summary>
        /// Nothing to flush: the written values live for the session only.
        /// </summary>
        public void SaveAll()
        {
        }
    }
}
