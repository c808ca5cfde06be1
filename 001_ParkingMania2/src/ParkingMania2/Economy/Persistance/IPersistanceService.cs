/*
 * Declares the save layer in two tiers. IPersistanceService stores typed values under string keys
 * and IEntity objects by id, and exposes the IPersistanceStorage beneath it, which reads and
 * writes FullSerializer fsData per key. KeysHolder gathers the shared key strings in one place.
 * Both tiers can save raw fsData and delete everything; the service also declares CommitChanges
 * and the storage SaveAll.
 */
using FullSerializer;
using ParkingMania2.Economy.Persistance.Serialization.Processor;

namespace ParkingMania2.Economy.Persistance
{
		public static class KeysHolder
		{
				public const string LocationsKey = "locations";
				public const string GarbageBugsKey = "garbage_bugs";

				public const string LanguagesKey = "languages";
				public const string LanguagesDeltaKey = "languages_delta";
				public const string LanguagesDeltaModifyDateKey = "languages_delta_date";
				public const string GameSettingsKey = "GameSettings";
				public const string PlayerMetaInfoKey = "PlayerMetaInfo";
				public const string ParkingPlaceDistancesKey = "parking_distances";
				public const string CONFIG_KEY = "config";
				public const string CONFIG_DATE_KEY = "config_date";
				public const string PRIMARY_CONFIG_KEY = "primary_config";
				public const string PRIMARY_CONFIG_DATE_KEY = "primary_config_date";
				/// <summary>
				/// These three header names use the x-amz-meta- prefix that Amazon S3 uses for
				/// user-defined object metadata. Each matching Metaname constant below is the same
				/// name with that prefix removed.
				/// </summary>
				public const string DeviceIdHeaderKey = "x-amz-meta-device-id";
				public const string PlayerIdHeaderKey = "x-amz-meta-player-id";
				public const string SaveVersionHeaderKey = "x-amz-meta-save-version";
				public const string DeviceIdMetaname = "device-id";
				public const string PlayerIdMetaname = "player-id";
				public const string SaveVersionMetaname = "save-version";
				public const string SavePlayerToCloudPrefsKey = "SavePlayer";
		}

		public interface IPersistanceService
		{
				string SaveSuffix { get; set; }
				string TypeKey { get; }
				string JsonKey { get; }
				IPersistanceStorage PersistanceStorage { get; }
				/// <summary>
				/// pretty defaults to false here and in WriteFsData. The generic overloads address
				/// data by explicit key and the IEntity overloads by entity id. TryLoad reports its
				/// outcome through its bool and out value.
				/// </summary>
				void Save<T>(string key, T entity, bool pretty = false);
				void Save(IEntity entity);
				T Load<T>(string key);
				IEntity Load(string entityId);
				bool TryLoad<T>(string key, out T result);
				bool TryLoad(string entityId, out IEntity result);
				bool SaveRawFsData(fsData fsData);
				fsData LoadRawFsDataByEntityId(string entityId);
				void DeleteAll();
				void CommitChanges();
		}

		public interface IPersistanceStorage
		{
				bool HasString(string key);
				fsData ReadFsData(string key);
				void WriteFsData(string key, fsData value, bool pretty = false);
				bool SaveRawFsData(fsData fsData);
				void DeleteAll();
				void SaveAll();
		}
}
