/*
 * Load state of a map chunk; None has value 0 and is the default.
 */
namespace ParkingMania2.Engine
{
    public enum MapChunkState
    {
        None,

        Loaded,

        NotLoaded,

        Loading,

        Unloading
    }
}
