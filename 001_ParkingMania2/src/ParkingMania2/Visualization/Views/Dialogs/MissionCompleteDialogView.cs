/*
 * Shows the end-of-mission dialog, whose title key comes from DialogsKeyBuilder for the given
 * state. Award views passed in are reparented under _awardViewsRoot, and clicks on the close
 * button are raised as CloseButtonClicked for the MissionCompleteDialogPresenter or another
 * listener. RequireComponent makes Unity add an AnimatorDialogWindow along with this component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Visualization.Views.Dialogs
{
    /// <summary>
    /// End-of-mission dialog: the title tells a completed mission from a failed one and the award
    /// visualizers sit under _awardViewsRoot.
    /// </summary>
    [RequireComponent(typeof(AnimatorDialogWindow))]
    public class MissionCompleteDialogView : AbstractDialogView, IMissionCompleteDialogView
    {
        [SerializeField] private LocalizedText _titleText;
        [SerializeField] private SimpleButton _closeButton;
        [SerializeField] private Transform _awardViewsRoot;

        public event Action CloseButtonClicked;

        protected override IEntityPresenter CreatePresenter()
        {
            return new MissionCompleteDialogPresenter(this);
        }

        public void SetViewState(MissionCompletesDialogViewState state)
        {
            _titleText.SourceString = DialogsKeyBuilder.BuildMissionCompleteTitleKey(state);
        }

        public void SetAwardViews(IEnumerable<IAbstractAwardVisualizerView> awardViews)
        {
            // Each award view is reached as an AbstractView through ToAbstractView so its
            // transform can be moved under the root.
            _awardViewsRoot.AddChilds(awardViews.Select(view => view.ToAbstractView().transform));
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed only while enabled and removed on disable, so each enable adds the
            // handler once.
            _closeButton.ButtonClicked += OnCloseButtonClicked;
        }

        protected override void OnDisable()
        {
            _closeButton.ButtonClicked -= OnCloseButtonClicked;
            base.OnDisable();
        }

        private void OnCloseButtonClicked()
        {
            // The delegate is copied before the null check so an unsubscribe in between cannot
            // leave a null to invoke.
            var handler = CloseButtonClicked;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
