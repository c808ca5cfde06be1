using ParkingMania2.Economy.Missions;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// Base of the freeride mission views in the city game view. The mission is played at its
    /// parking places, whose own views show it in the world; this view keeps the mission's places,
    /// type, state and what its commands allow.
    /// </summary>
    public abstract class AbstractFreerideMissionView : AbstractView, IAbstractFreerideMissionView
    {
        #region Fields

        protected IParkingPlaceView _startPlaceView;
        protected FreerideMissionType _missionType;
        protected MissionState _missionState;
        protected ICommandData _canStart;
        protected ICommandData _canFinish;
        protected ICommandData _canFail;

        #endregion

        #region IAbstractFreerideMissionView

        public void SetStartPlaceView(IParkingPlaceView view)
        {
            _startPlaceView = view;
        }

        public void SetMissionType(FreerideMissionType missionType)
        {
            _missionType = missionType;
        }

        public void SetMissionState(MissionState missionState)
        {
            _missionState = missionState;
        }

        public void SetCanStart(ICommandData commandData)
        {
            _canStart = commandData;
        }

        public void SetCanFinish(ICommandData commandData)
        {
            _canFinish = commandData;
        }

        public void SetCanFail(ICommandData commandData)
        {
            _canFail = commandData;
        }

        #endregion
    }
}
