using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Presenters.Missions;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Runs a mission made up of child missions: parking at its start place starts it, and it is
    /// finished once its finish command allows it, that is when every child mission is finished.
    /// </summary>
    public class ComplexMissionPresenter : AbstractFreerideMissionPresenter<ComplexMission, IComplexMissionView>
    {
        public ComplexMissionPresenter(IComplexMissionView view)
            : base(view)
        {
        }
    }
}
