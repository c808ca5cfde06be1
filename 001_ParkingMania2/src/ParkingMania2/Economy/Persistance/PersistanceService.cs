using System.Collections.Generic;
using FullSerializer;

namespace ParkingMania2.Economy.Persistance
{
	/// <summary>
	/// Saves and loads through an IPersistanceStorage: a value under the key it is given, an entity
	/// under its id followed by JsonKey. Load throws when the key cannot be read; TryLoad does not.
	/// </summary>
	public class PersistanceService : IPersistanceService
	{
		private const string TypeKeyBase = "_type";
		private const string JsonKeyBase = "_json";

		public PersistanceService(IPersistanceStorage storage)
		{
			PersistanceStorage = storage;
			SaveSuffix = string.Empty;
		}

		/// <summary>
		/// Appended to the entity keys, so saves with different suffixes stay apart.
		/// </summary>
		public string SaveSuffix { get; set; }

		public string TypeKey
		{
			get { return TypeKeyBase + SaveSuffix; }
		}

		public string JsonKey
		{
			get { return JsonKeyBase + SaveSuffix; }
		}

		public IPersistanceStorage PersistanceStorage { get; private set; }

		public void Save<T>(string key, T entity, bool pretty = false)
		{
			fsData data;
			if (JsonSerializer.TrySerialize(entity, out data))
				PersistanceStorage.WriteFsData(key, data, pretty);
		}

		/// <summary>
		/// Written as IEntity, so the data names its class ($type) and Load can rebuild it.
		/// </summary>
		public void Save(IEntity entity)
		{
			Save<IEntity>(entity.Id + JsonKey, entity);
		}

		public T Load<T>(string key)
		{
			if (!PersistanceStorage.HasString(key))
				throw new KeyNotFoundException("Nothing is stored under " + key);

			T result = default(T);
			if (!JsonSerializer.TryDeserialize(PersistanceStorage.ReadFsData(key), ref result))
				throw new System.FormatException("Data stored under " + key + " is not a " + typeof(T).Name);
			return result;
		}

		public IEntity Load(string entityId)
		{
			return Load<IEntity>(entityId + JsonKey);
		}

		public bool TryLoad<T>(string key, out T result)
		{
			result = default(T);
			try
			{
				return PersistanceStorage.HasString(key)
					&& JsonSerializer.TryDeserialize(PersistanceStorage.ReadFsData(key), ref result);
			}
			catch (System.FormatException)
			{
				return false;
			}
		}

		public bool TryLoad(string entityId, out IEntity result)
		{
			return TryLoad<IEntity>(entityId + JsonKey, out result);
		}

		public bool SaveRawFsData(fsData fsData)
		{
			return PersistanceStorage.SaveRawFsData(fsData);
		}

		/// <summary>
		/// The entity's data as stored, or a null fsData when there is none.
		/// </summary>
		public fsData LoadRawFsDataByEntityId(string entityId)
		{
			var key = entityId + JsonKey;
			return PersistanceStorage.HasString(key) ? PersistanceStorage.ReadFsData(key) : fsData.Null;
		}

		public void DeleteAll()
		{
			PersistanceStorage.DeleteAll();
		}

		public void CommitChanges()
		{
			PersistanceStorage.SaveAll();
		}
	}
}
