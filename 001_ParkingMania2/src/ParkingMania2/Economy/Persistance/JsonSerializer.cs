using System;
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Persistance.Serialization.Processor;

namespace ParkingMania2.Economy.Persistance
{
	/// <summary>
	/// The game's way into FullSerializer: JSON text or fsData to objects and back, through one
	/// serializer that knows the generated converters and the save processors.
	/// </summary>
	public static class JsonSerializer
	{
		private static fsSerializer _serializer = CreateSerializer();

		/// <summary>
		/// Every failed or warned result since it was last set; callers set it to Success before a
		/// load and read it after.
		/// </summary>
		public static fsResult WarnOrFailed = fsResult.Success;

		/// <summary>
		/// The entities waiting to be saved, in the order they were added.
		/// </summary>
		public static readonly EntitySaver Saver = new EntitySaver();

		/// <summary>
		/// Text that is no JSON throws, as FullSerializer's fsJsonParser.Parse(string) does, so a
		/// reader's fallback for unreadable data runs; a read that fails returns false.
		/// </summary>
		public static bool TryDeserialize<T>(string json, ref T result)
		{
			fsData data;
			var parsed = fsJsonParser.Parse(json, out data);
			if (parsed.Failed)
				throw new FormatException(parsed.FormattedWarningMessages);
			return TryDeserialize(data, ref result);
		}

		/// <summary>
		/// result is replaced only when the read succeeds; an existing object of the right type is
		/// filled in place.
		/// </summary>
		public static bool TryDeserialize<T>(fsData data, ref T result)
		{
			object instance = result;
			var read = _serializer.TryDeserialize(data, typeof(T), ref instance);
			if (read.Succeeded)
				result = (T)instance;
			return Record<T>(read);
		}

		public static bool TrySerialize<T>(T data, out fsData result)
		{
			return Record<T>(_serializer.TrySerialize(typeof(T), data, out result));
		}

		public static bool TrySerialize<T>(T data, out string json, bool pretty)
		{
			fsData serialized;
			json = null;
			if (!TrySerialize(data, out serialized))
				return false;
			json = pretty ? fsJsonPrinter.PrettyJson(serialized) : fsJsonPrinter.CompressedJson(serialized);
			return true;
		}

		/// <summary>
		/// Starts over after a failed load or save: a fresh serializer, no pending entities, no
		/// recorded warnings.
		/// </summary>
		public static void Reset()
		{
			_serializer = CreateSerializer();
			Saver.Reset();
			WarnOrFailed = fsResult.Success;
		}

		private static fsSerializer CreateSerializer()
		{
			var serializer = new fsSerializer();
			serializer.AddProcessor(new PlayerProcessor());
			serializer.AddProcessor(new CampaignProcessor());
			serializer.AddProcessor(new CityProcessor());
			serializer.AddProcessor(new ControlVehicleSettingsProcessor());
			return serializer;
		}

		private static bool Record<T>(fsResult result)
		{
			if (result.Failed || result.HasWarnings)
				WarnOrFailed += result;
			if (result.Failed)
				TorralioLogger.Warn("JsonSerializer: " + typeof(T).Name + " failed: " + result.FormattedWarningMessages);
			return result.Succeeded;
		}

		/// <summary>
		/// Queue of entities to save: Current starts at the first one added, MoveNext steps to the
		/// next and returns false past the last.
		/// </summary>
		public class EntitySaver
		{
			private readonly List<IEntity> _entities = new List<IEntity>();
			private int _index;

			/// <summary>
			/// Set by EntityContainer.SaveAllEntities when every queued entity is saved.
			/// </summary>
			public bool IsFlushed { get; set; }

			public IEntity Current
			{
				get { return _index < _entities.Count ? _entities[_index] : null; }
			}

			public void AddEntity(IEntity entity)
			{
				if (_entities.Contains(entity))
					return;
				_entities.Add(entity);
			}

			public bool MoveNext()
			{
				if (_index + 1 >= _entities.Count)
					return false;
				_index++;
				return true;
			}

			public void Reset()
			{
				_entities.Clear();
				_index = 0;
			}
		}
	}
}
