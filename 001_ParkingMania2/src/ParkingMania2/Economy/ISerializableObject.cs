/*
 * Converts an object to a string and back; Deserialize takes a JSON string and returns an untyped
 * object.
 */
namespace ParkingMania2.Economy {

    public interface ISerializableObject {
        string Serialize();

        object Deserialize(string jsonString);
    }
}
