/*
 * Holds a position, angle and icon name for IWorldObject. SetPosition raises BeforePositionChanged
 * with the new values while the old ones are still readable, then stores them.
 */
using System;
using ParkingMania2.Economy.Core;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Missions
{
    public class SimpleWorldObject : AbstractEntity, IWorldObject
    {
        public event Action<IWorldObject, Vector3g, float> BeforePositionChanged;

        public void SetPosition(Vector3g position, float angle)
        {
            if (BeforePositionChanged != null)
                BeforePositionChanged(this, position, angle);
            // Assigning Position or Angle directly skips BeforePositionChanged.
            Position = position;
            Angle = angle;
        }


        public Vector3g Position { get; set; }

        public string IconName { get; set; }

        public float X { get { return Position.X; } }

        public float Y { get { return Position.Y; } }

        public float Z { get { return Position.Z; } }

        public float Angle { get; set; }
    }
}
