using FullSerializer;

namespace ParkingMania2.Economy.Missions
{
    /// <summary>
    /// Mission without gameplay of its own; it only keeps the saved progress.
    /// </summary>
    [fsObject]
    public class EmptyMission : AbstractMission
    {
    }
}
