/*
 * Map render profiles; MiniMap is set to 1, so WorldMap is 2 and 0 has no name.
 */
namespace ParkingMania2.UGUI.World
{
    public enum RenderMapProfile
    {
        MiniMap = 1,
        WorldMap
    }
}
