/*
 * Paged tutorial dialog: SetText supplies the pages, NextPage and PreviousPage move through them,
 * and GetSelectedPage and GetPageCount report the current page and the total. Next-button clicks
 * come from the inherited NextButtonClicked event.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs
{
    public interface IFadeTutorialDialogView : IAbstractTutorialDialogView, IAbstractDialogView, IAndroidBackButtonProcessView, ParkingMania2.Economy.Visualization.Views.IView, IDialogWindow
    {
        void SetText(IEnumerable<FadeTutorialPage> pages);

        void NextPage();

        void PreviousPage();

        int GetSelectedPage();

        int GetPageCount();
    }
}
