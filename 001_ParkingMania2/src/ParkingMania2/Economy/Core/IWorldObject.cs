/*
 * A world object with a position and an angle. SetPosition takes both together, and the event
 * carries the object, a position and an angle.
 */
using ParkingMania2.Geometry.Primitives;
using System;

namespace ParkingMania2.Economy.Core {

    public interface IWorldObject {
        event Action<IWorldObject, Vector3g, float> BeforePositionChanged;

        void SetPosition(Vector3g position, float angle);

        Vector3g Position { get; }
        float X { get; }
        float Y { get; }
        float Z { get; }

        float Angle { get; }
    }

}
