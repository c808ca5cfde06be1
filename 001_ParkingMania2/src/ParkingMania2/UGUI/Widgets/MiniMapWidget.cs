/*
 * Minimap panel that shows the shared world-map render texture at 256x256, recentres it on the
 * player every frame and, outside camera mode, turns the panel by the vehicle's heading. OnEnable
 * configures the renderer, calls the base, then snaps to the player and attaches the player's
 * marker view. OnDisable releases the pause button subscription and stops the camera. In
 * LateUpdate, after child markers are refreshed, markers clamped to the edge are sorted by angle
 * and nudged apart toward a spacing of _markersDeltaAngle degrees, while unclamped ones ease their
 * offset back to zero.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.MiniMarker;
using ParkingMania2.UGUI.Widgets.Tutorial;
using ParkingMania2.UGUI.World;
using ParkingMania2.Vehicles;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.UGUI.Widgets
{
    public class MiniMapWidget : AbstractElementsMapWidget<MiniMapMarkerWidget>
    {
        #region Fields
        [SerializeField]
        private RawImage _rawImage = null;
        [SerializeField]
        private Button _pauseMenuButton = null;
        [SerializeField]
        private Transform _playerMiniMapMarkersViewRoot = null;
        [SerializeField]
        private float _mapRadius = 35.0f;
        [SerializeField]
        private float _markersDeltaAngle = 10.0f;
        private IDisposable _pauseButtonClick;
        private ReactiveProperty<bool> _canPushPauseEvent = new ReactiveProperty<bool>();
        /// <summary>
        /// Reused every LateUpdate as the angle-sorted list of clamped markers; it is cleared
        /// first, so it never carries markers across frames.
        /// </summary>
        private List<MiniMapMarkerWidget> _clamedMapMarkerWidgets = new List<MiniMapMarkerWidget>(15);
        #endregion
        #region UnityMessages

        protected override void OnEnable()
        {
            var worldMapRender = WorldMapRender.Instance;
            worldMapRender.SwitchToMiniMap();
            worldMapRender.SetTextureSize(256, 256);
            worldMapRender.SetAspect(RectTransform.rect.width / RectTransform.rect.height);
            worldMapRender.EnableCamera();
            _rawImage.texture = worldMapRender.RenderTexture;

            // The subscription is kept so OnDisable can dispose it; each enable creates a fresh
            // one, and the handler runs on the main thread.
            _pauseButtonClick = _pauseMenuButton.OnClickAsObservable()
                .ObserveOnMainThread()
                .Subscribe(u => OnPauseButtonClicked());

            worldMapRender.CalculateWorld2TextureScale();

            base.OnEnable();

            WorldMapRender.Instance.SetToPlayerPosition();
            CreatePlayerWorldMapMarkersView();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (_pauseButtonClick != null)
                _pauseButtonClick.Dispose();

            var worldMapRender = WorldMapRender.Instance;
            if (worldMapRender != null)
                worldMapRender.DisableCamera();
        }

        protected virtual void Update()
        {
            CentralMapOnPlayer();
        }

        protected virtual void LateUpdate()
        {
            UpdateChildTransforms();

            _clamedMapMarkerWidgets.Clear();

            foreach (var widget in _childElementsList)
            {
                if (widget == null)
                    continue;

                if (!widget.enabled || !widget.gameObject.activeInHierarchy)
                    continue;

                // Clamped markers go through an insertion sort by GlobalAngle: each is placed
                // before the first one with a larger angle, or appended when none is larger.
                // Angles 10, 350, 90 build [10], then [10, 350], then [10, 90, 350].
                if (widget.Clamped)
                {
                    int index = _clamedMapMarkerWidgets.FindIndex(x => x.GlobalAngle > widget.GlobalAngle);
                    index = index >= 0 ? index : _clamedMapMarkerWidgets.Count;
                    _clamedMapMarkerWidgets.Insert(index, widget);
                }
                else
                    widget.AngleOffset = Mathf.Lerp(widget.AngleOffset, 0.0f, Time.unscaledDeltaTime);
            }

            // Pushes each pair of neighbours, including the last and the first, apart when they
            // are closer than _markersDeltaAngle, splitting the shortfall between them. With a
            // threshold of 10 and angles 355 and 2, DeltaAngle gives 7 and the raw difference of
            // -353 keeps the sign at 1, so 355 loses 1.5 and 2 gains 1.5. A single marker is its
            // own neighbour, so its two changes cancel.
            for (int i = 0; i < _clamedMapMarkerWidgets.Count; i++)
            {
                var curWidget = _clamedMapMarkerWidgets[i];
                var nextWidget = _clamedMapMarkerWidgets[(i + 1) % _clamedMapMarkerWidgets.Count];

                float deltaAngle = Mathf.DeltaAngle(curWidget.GlobalAngle, nextWidget.GlobalAngle);
                deltaAngle = Mathf.Abs(deltaAngle);

                if (deltaAngle < _markersDeltaAngle)
                {
                    int deltaSign = nextWidget.GlobalAngle - curWidget.GlobalAngle > 180.0f ? -1 : 1;
                    float delta = deltaSign * (_markersDeltaAngle - deltaAngle) / 2.0f;
                    curWidget.AngleOffset -= delta;
                    nextWidget.AngleOffset += delta;
                }
            }

            // Lets offsets relax. A marker with a positive offset whose gap to the previous marker
            // exceeds the threshold gives back the excess, capped at the size of its offset; a
            // negative offset does the same against the next gap. The result is blended in at a
            // rate of unscaledDeltaTime, so it runs regardless of Time.timeScale.
            for (int i = 0; i < _clamedMapMarkerWidgets.Count; i++)
            {
                var prevWidget = _clamedMapMarkerWidgets[(i + _clamedMapMarkerWidgets.Count - 1) % _clamedMapMarkerWidgets.Count];
                var curWidget = _clamedMapMarkerWidgets[i];
                var nextWidget = _clamedMapMarkerWidgets[(i + 1) % _clamedMapMarkerWidgets.Count];

                float prevDeltaAngle = Mathf.Abs(Mathf.DeltaAngle(curWidget.GlobalAngle, prevWidget.GlobalAngle));
                float nextDeltaAngle = Mathf.Abs(Mathf.DeltaAngle(curWidget.GlobalAngle, nextWidget.GlobalAngle));

                float deltaAngleOffset = curWidget.AngleOffset;

                if (prevDeltaAngle > _markersDeltaAngle && curWidget.AngleOffset > 0.0f)
                {
                    deltaAngleOffset -= Mathf.Clamp(prevDeltaAngle - _markersDeltaAngle, 0.0f, Mathf.Abs(curWidget.AngleOffset));
                }
                else if (nextDeltaAngle > _markersDeltaAngle && curWidget.AngleOffset < 0.0f)
                {
                    deltaAngleOffset += Mathf.Clamp(nextDeltaAngle - _markersDeltaAngle, 0.0f, Mathf.Abs(curWidget.AngleOffset));
                }

                curWidget.AngleOffset = Mathf.Lerp(curWidget.AngleOffset, deltaAngleOffset, Time.unscaledDeltaTime);
            }

            // Recomputed every frame from the award message queue.
            _canPushPauseEvent.Value = CanPushPauseEvent();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            // Size changes while disabled are skipped, since OnEnable reapplies the aspect and
            // texture scale anyway.
            if (isActiveAndEnabled)
            {
                var worldMapRender = WorldMapRender.Instance;

                TorralioLogger.Log("MiniMap aspect " + (RectTransform.rect.width / RectTransform.rect.height), null);
                worldMapRender.SetAspect(RectTransform.rect.width / RectTransform.rect.height);
                worldMapRender.CalculateWorld2TextureScale();
            }
        }
        #endregion

        #region Properties

        public float MapRadius
        {
            get { return _mapRadius; }
        }

        #endregion

        /// <summary>
        /// Applies the flip flag to every IFlipableWidget below this panel and below the tooltip
        /// tutorial target's viewport; the target is expected to be a TooltipTutorialTargetWidget.
        /// </summary>
        public void SetFlipControlEnabled(bool flipControlEnabled)
        {
            this.ForEachComponentInChildren<IFlipableWidget>(w => { w.FlipHorizontal = flipControlEnabled; });
            var tooltipTutorialTargetWidget = GetTooltipTutorialTarget() as TooltipTutorialTargetWidget;
            tooltipTutorialTargetWidget.Viewport.ForEachComponentInChildren<IFlipableWidget>(w => { w.FlipHorizontal = flipControlEnabled; });
        }

        private void CentralMapOnPlayer()
        {
            WorldMapRender.Instance.SetToPlayerPosition();

            // Camera mode keeps the map north-up; otherwise the panel turns about its Z axis by
            // the vehicle's yaw, which needs a current player vehicle.
            if (PlayerManager.Settings.CameraSettings.CameraMode)
            {
                transform.rotation = Quaternion.identity;
            }
            else
            {
                var vehicleTransform = WorldContainer.Instance.CurrentPlayerVehicle.transform;
                transform.rotation = Quaternion.AngleAxis(vehicleTransform.rotation.eulerAngles.y, Vector3.forward);
            }
        }

        private void CreatePlayerWorldMapMarkersView()
        {
            var view = ViewFactory.GetOrCreateView<IEntity, IPlayerMiniMapMarkersView>(PlayerManager.Instance.Player);
            _playerMiniMapMarkersViewRoot.AddChild(view.ToAbstractView().transform, false);
        }

        /// <summary>
        /// Returns false while the award message queue still holds a message or shows a visualizer,
        /// and true otherwise.
        /// </summary>
        private bool CanPushPauseEvent()
        {
            var messageManager = UGUIRoot.Instance.MessageManager;

            var msgQueueWidget = messageManager.AwardMessageWidget;
            if (msgQueueWidget.HasMessage() || msgQueueWidget.HasVisibleVisualizer())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hook for subclasses; the base minimap ignores the click.
        /// </summary>
        protected virtual void OnPauseButtonClicked() { }
    }
}
