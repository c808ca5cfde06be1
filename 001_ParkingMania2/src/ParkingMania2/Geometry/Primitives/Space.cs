namespace ParkingMania2.Geometry.Primitives
{
    /// <summary>
    /// Imported by alias beside UnityEngine so that Space names this one; no value is read.
    /// </summary>
    public enum Space
    {
    }
}
