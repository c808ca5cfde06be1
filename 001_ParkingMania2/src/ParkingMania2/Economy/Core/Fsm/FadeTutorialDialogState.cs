/*
 * Dialog state for a dimmed tutorial. ProcessEvent keeps the pages that a show event carries, and
 * CreateView passes them to the fetched view's SetText.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Events;
using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A dimmed screen with the tutorial pages its show event carries.
    /// </summary>
    public class FadeTutorialDialogState : DialogState
    {
        private FadeTutorialPage[] _pages;

        public FadeTutorialDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.FadeTutorial, canProcessReturn, nestedFsm)
        {
        }

        public override void ProcessEvent(IControlEvent controlEvent)
        {
            ShowFadeTutorialDialogControlEvent showEvent = controlEvent as ShowFadeTutorialDialogControlEvent;
            // Other events keep the earlier pages. Before any show event the array is null, and
            // SetText receives that null.
            if (showEvent != null)
                _pages = showEvent.Pages;
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            IFadeTutorialDialogView view = ViewFactory.GetOrCreateView<IEntity, IFadeTutorialDialogView>(model);
            if (view != null)
                view.SetText(_pages);
            return view;
        }
    }
}
