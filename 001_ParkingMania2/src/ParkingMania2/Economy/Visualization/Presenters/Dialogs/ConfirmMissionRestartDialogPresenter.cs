/*
 * Fills in the mission confirm base for the restart case. It reports IsNextMission as false and
 * passes the base its view's map and back buttons and the slot for the mission progress view,
 * leaving the flow to the base class.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Offers to play the mission again.
    /// </summary>
    public class ConfirmMissionRestartDialogPresenter : AbstractConfirmMissionDialogPresenter<IConfirmMissionRestartDialogView>
    {
        public ConfirmMissionRestartDialogPresenter(IConfirmMissionRestartDialogView view) : base(view) { }


        /// <summary>
        /// Always false. The next-mission presenter returns true here, and the two presenters
        /// differ in nothing else but their view types.
        /// </summary>
        protected override bool IsNextMission
        {
            get { return false; }
        }

        protected override IViewButton MapButton
        {
            get { return _view.MapButton; }
        }

        protected override IViewButton BackButton
        {
            get { return _view.BackButton; }
        }

        protected override void SetJobMissionElementProgressView(IAbstractDailyMissionElementProgressView view)
        {
            _view.SetJobMissionElementProgressView(view);
        }
    }
}
