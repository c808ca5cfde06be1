/*
 * Concrete file containers for UTF-8 text, JSON objects and asset bundles. Each adds its own
 * extension to the relative path. The text and JSON containers take their default data and date
 * from another instant container. The asset bundle container has no default data and relies on the
 * raw bytes it holds for saving.
 */
namespace ParkingMania2.Economy.Core.Containers
{
	using System;
	using System.Text;
	using ParkingMania2.Economy.Persistance;
	using ParkingMania2.LocalizationSystem;
	using UniRx;
	using UnityEngine;
	using ParkingMania2.Economy;
	using ParkingMania2.Economy.Config;

    public class TextFileDataContainer : FileDataContainer<string>
    {
	    /// <summary>
	    /// ".txt" is appended, so "settings" is stored as "settings.txt". A null defaultContainer
	    /// is allowed.
	    /// </summary>
	    public TextFileDataContainer(string relativePath, IInstantDataContainer<string> defaultContainer = null) : base(relativePath +".txt")
	    {
		    DefaultContainer = defaultContainer;
	    }

	    public TextFileDataContainer(string dataPath, string relativePath, IInstantDataContainer<string> defaultContainer = null) : base(dataPath, relativePath + ".txt")
	    {
		    DefaultContainer = defaultContainer;
	    }

	    public IInstantDataContainer<string> DefaultContainer;

        #region implemented abstract members of FileDataContainer
        public override byte[] ToByteArray(string data)
        {
            return Encoding.UTF8.GetBytes(data);
        }

        public override string FromByteArray(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Without a default container the data is an empty string and the date is
        /// DateTime.MinValue. Any existing file then has a write time that is not earlier, so it is
        /// always read.
        /// </summary>
        public override string GetDefaultData()
        {
            return DefaultContainer == null ? string.Empty : DefaultContainer.GetData();
        }

        public override DateTime GetDefaultModifyDate()
        {
            return DefaultContainer == null ? DateTime.MinValue : DefaultContainer.GetModifyDate();
        }
        #endregion
    }

    /// <summary>
    /// The default container is dereferenced without a check, so it must be non-null before GetData
    /// or GetModifyDate runs.
    /// </summary>
    public class JsonFileDataContainer<T> : FileDataContainer<T>
    {
        public JsonFileDataContainer(string relativePath, IInstantDataContainer<T> defaultContainer) : base (relativePath + ".json")
        {
            DefaultContainer = defaultContainer;
        }

        public JsonFileDataContainer(string dataPath, string relativePath, IInstantDataContainer<T> defaultContainer) : base (dataPath, relativePath + ".json")
        {
            DefaultContainer = defaultContainer;
        }

        public IInstantDataContainer<T> DefaultContainer;

        #region implemented abstract members of FileDataContainer
        public override byte[] ToByteArray(T data)
        {
            string jsonData;
            // If serialization fails, an empty array is returned and Save writes an empty file.
            if (JsonSerializer.TrySerialize(data, out jsonData, false)) {
                return Encoding.UTF8.GetBytes(jsonData);
            } else {
                return new byte[0];
            }
        }

        public override T FromByteArray(byte[] bytes)
        {
            T data = default(T);
            var jsonData = Encoding.UTF8.GetString(bytes);
            // A failed read throws, so GetData falls back to the default container's data and
            // drops the unreadable bytes, as it does for text that is no JSON.
            if (!JsonSerializer.TryDeserialize(jsonData, ref data)) {
                throw new FormatException("Unable to deserialize " + typeof(T).Name);
            }
            return data;
        }

        public override T GetDefaultData() 
        {
            return DefaultContainer.GetData();
        }

        public override DateTime GetDefaultModifyDate()
        {
            return DefaultContainer.GetModifyDate();
        }
        #endregion
    }

    /// <summary>
    /// Stores a downloaded asset bundle as a ".asset" file. A missing or older file gives a null
    /// bundle.
    /// </summary>
    public class FileAssetBundleContainer : FileDataContainer<AssetBundle>
    {
        public FileAssetBundleContainer(string relativePath) : base(relativePath + ".asset")
        {
        }

        public override AssetBundle GetDefaultData()
        {
            return null;
        }

        public override DateTime GetDefaultModifyDate()
        {
            // Ties the bundle file's default date to the configuration default container. A file
            // written before that date is treated as absent.
            return ConfigManager.ConfigDefaultContainer.GetModifyDate();
        }

        public override byte[] ToByteArray(AssetBundle data)
        {
            // Ignores the bundle argument and returns the held bytes, since a loaded bundle cannot
            // be turned back into bytes here.
            return BinaryData;
        }

        public override AssetBundle FromByteArray(byte[] bytes)
        {
            return AssetBundle.LoadFromMemory(bytes);
        }
    }
}
