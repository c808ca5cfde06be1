namespace ParkingMania2.Algorithms.Debugging.Logging
{
    /// <summary>
    /// The game's logging facade, imported under the name Debug.
    /// </summary>
    public static class Debug
    {
    }
}
