using System;

namespace ParkingMania2.Geometry.Primitives
{
    /// <summary>
    /// Engine-free rectangle: X and Y are the lower-left corner.
    /// </summary>
    [Serializable]
    public struct Rect2g
    {
        public float X, Y, Width, Height;

        public Rect2g(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
