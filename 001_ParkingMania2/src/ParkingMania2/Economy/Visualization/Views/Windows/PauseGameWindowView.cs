/*
 * Pause window: while it is enabled, the scene camera is switched off, and it is turned back on
 * when the window closes. It also hosts the mission pack menu views, passes bottom-panel
 * visibility to the animator, and moves the world map to a target position.
 */
using System.Collections;
using ParkingMania2.Economy.Visualization.Views;
using UnityEngine;
using ParkingMania2.Economy.Visualization.Views.Windows;
using System.Linq;
using System.Collections.Generic;
using ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Windows;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.Geometry;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
	public class PauseGameWindowView : AbstractWindowView, IPauseGameWindowView
	{
        #region Fields

        [SerializeField] private Transform _missionPackMissionMenuViewsRoot;
        [SerializeField] private WorldMapWidget _worldMapWidget;

		#endregion

        #region Methods

        protected override IEntityPresenter CreatePresenter()
        {
            return new PauseGameWindowPresenter(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // The null check lets the window open in scenes that have no CameraMovement instance.
            if (CameraMovement.Instance != null)
            {
                CameraMovement.Instance.Camera.enabled = false;
            }
        }

        protected override void OnDisable()
        {
            if (CameraMovement.Instance != null)
            {
                CameraMovement.Instance.Camera.enabled = true;
            }

            // Fired on close so that a bottom-panel show/hide transition that was interrupted can
            // finish.
            AnimatorStateSaver.SetTrigger("CompleteShowHideBottomPanel");

            base.OnDisable();
        }

        public void SetMissionPackMissionMenuViews(IEnumerable<IMissionPackMissionsMenuView> views)
        {
            // Cast throws if any view is not an AbstractView, because the transform comes from
            // that base class.
            _missionPackMissionMenuViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
        }

        public void SetBottomPanelVisible(bool visible)
        {
            AnimatorStateSaver.SetBool("IsBottomPanelVisible", visible);
            // An inactive view cannot play the transition, so the completion trigger is fired at
            // once to move the animator straight to the final panel state.
            if (IsViewActive == false)
            {
                AnimatorStateSaver.SetTrigger("CompleteShowHideBottomPanel");
            }
        }

        public void SetAutoMovingTarget(Vector3g worldPosition, bool immediate)
        {
            _worldMapWidget.SetPosition(worldPosition.ToVector3(), immediate);
        }

		#endregion
	}
}
