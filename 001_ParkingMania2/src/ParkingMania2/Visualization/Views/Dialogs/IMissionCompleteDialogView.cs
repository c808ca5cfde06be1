/*
 * Mission result dialog view: SetViewState picks completed or failed, SetAwardViews supplies the
 * award visualizers, and CloseButtonClicked reports a close request. It also takes on the animator
 * dialog interface.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Visualization.Views.Dialogs
{
    public interface IMissionCompleteDialogView : IAbstractAnimatorDialogView, IAbstractDialogView, Economy.Visualization.Views.IView, IDialogWindow
    {
        event Action CloseButtonClicked;

        void SetViewState(MissionCompletesDialogViewState state);

        void SetAwardViews(IEnumerable<IAbstractAwardVisualizerView> awardViews);
    }
}
