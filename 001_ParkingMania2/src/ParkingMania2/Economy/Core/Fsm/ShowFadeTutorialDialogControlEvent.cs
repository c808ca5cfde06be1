/*
 * Control event that asks for the fade tutorial dialog and carries the pages it should show.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;
    using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;

    public class ShowFadeTutorialDialogControlEvent : ShowDialogControlEvent
    {
        /// <summary>
        /// Holds the caller's array itself, not a copy, so later changes to that array are visible
        /// here.
        /// </summary>
        public readonly FadeTutorialPage[] Pages;

        public ShowFadeTutorialDialogControlEvent(FadeTutorialPage[] pages) : base(DialogType.FadeTutorial)
        {
            Pages = pages;
        }
    }
}
