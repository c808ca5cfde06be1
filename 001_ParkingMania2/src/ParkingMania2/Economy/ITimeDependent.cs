/*
 * Moves forward by a float time delta on each call.
 */
namespace ParkingMania2.Economy {
    public interface ITimeDependent {
        void UpdateTime(float deltaTime);
    }
}
