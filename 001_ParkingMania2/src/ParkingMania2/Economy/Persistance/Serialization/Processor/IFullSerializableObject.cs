/*
 * Hooks that an object implements to run its own step just before serialization and just after
 * deserialization.
 */
namespace ParkingMania2.Economy.Persistance.Serialization.Processor
{
		public interface IFullSerializableObject
		{
				void OnBeforeSerialize();
				void OnAfterDeserialize();
		}
}
