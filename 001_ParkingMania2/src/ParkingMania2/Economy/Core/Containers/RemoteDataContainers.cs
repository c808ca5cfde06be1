/*
 * Remote containers that turn a WWW response into an asset bundle, a localization delta, a JSON
 * object, or a converted value via another container's parser. The asset bundle and JSON
 * containers also expose their bytes through IRawBinaryDataContainer, so DataDownloader copies
 * those bytes to a matching local container.
 */
namespace ParkingMania2.Economy.Core.Containers
{
	using System;
	using System.Collections.Generic;
	using UniRx;
	using UnityEngine;
	using ParkingMania2.Economy;
	using ParkingMania2.Economy.Persistance;
	using ParkingMania2.LocalizationSystem;

	public class RemoteAssetBundleContainer : RemoteDataContainer<AssetBundle>, IRawBinaryDataContainer
    {
        public RemoteAssetBundleContainer(string url) : base(url)
        {
        }

        public override AssetBundle FromWWW(WWW www)
        {
            BinaryData = www.bytes;
            return www.assetBundle;
        }

        #region Implementation of IRawBinaryDataContainer

        /// <summary>
        /// Explicit implementation forwarding to the inherited BinaryData, so both names share one
        /// value.
        /// </summary>
        byte[] IRawBinaryDataContainer.BinaryData 
        {
            get { return BinaryData; }
            set { BinaryData = value; }
        }
        #endregion
    }

	/// <summary>
	/// Parses the response text as a localization delta through the Localization singleton. It does
	/// not expose raw bytes, so DataDownloader copies no bytes for it.
	/// </summary>
	public class RemoteDeltaLocalizationContainer : RemoteDataContainer<Dictionary<LanguageCode, Language>>
    {
		private bool _useSavedData = true;

		public RemoteDeltaLocalizationContainer(string url, bool useSavedData = true) : base(url)
		{
			_useSavedData = useSavedData;
        }

		public override Dictionary<LanguageCode, Language> FromWWW(WWW www)
		{
			return Localization.Instance.ParseDeltaFromJson(www.text, _useSavedData);
		}  
    }

    public class RemoteJsonDataContainer<T> : RemoteDataContainer<T>, IRawBinaryDataContainer
    {
        public RemoteJsonDataContainer(string url) : base(url)
        {
        }

        /// <summary>
        /// When deserialization fails, the result is default(T), for example null for a class type,
        /// and no error is raised.
        /// </summary>
        public override T FromWWW(WWW www)
        {
            T data = default(T);
            if (JsonSerializer.TryDeserialize(www.text, ref data)) {
            }
            return data;
        }

        #region Implementation of IRawBinaryDataContainer

        byte[] IRawBinaryDataContainer.BinaryData
        {
            get { return BinaryData; }
            set { BinaryData = value; }
        }
        #endregion
    }

    /// <summary>
    /// Reuses another remote container's parser on this container's own request, then converts the
    /// result with the given function. The URL is copied from the inner container at construction.
    /// The inner container's Data and BinaryData are not set.
    /// </summary>
    public class RemoteDataWrapperContainer<T, U> : RemoteDataContainer<T>
    {
        private RemoteDataContainer<U> _innerContainer;
        private Func<U, T> _conversion;

        public RemoteDataWrapperContainer(RemoteDataContainer<U> innerContainer, Func<U, T> conversion) : base(innerContainer.URL)
        {
            _innerContainer = innerContainer;
            _conversion = conversion;
        }

        public override T FromWWW(WWW www)
        {
            return _conversion(_innerContainer.FromWWW(www));
        }
    }
}
