/*
 * Pannable world map that shows the shared render texture at 1024x1024. It moves the render camera
 * by drag with inertia, by auto-panning toward a point given to SetPosition, and by springing back
 * whenever the visible area leaves the padded world bounds. Pointer handlers only record state
 * (drag delta, dragging flag, auto target, pressed pointer), and LateUpdate turns that state into
 * camera movement each frame before refreshing the markers. Any pointer down, up, click, drag or
 * drag start cancels auto-panning. In debug mode, holding the pointer for over two seconds without
 * dragging teleports the player to that spot.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;
using ParkingMania2.Events;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.UGUI.MiniMarker;
using ParkingMania2.UGUI.World;
using ParkingMania2.Vehicles;
using ParkingMania2.Economy.Visualization.Views;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ParkingMania2.Engine;
using ParkingMania2.Navigation;
using ParkingMania2.Events.Events;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.Geometry;

namespace ParkingMania2.UGUI.Widgets
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class WorldMapWidget : AbstractElementsMapWidget<WorldMapMarkerWidget>, IEndDragHandler, IBeginDragHandler, IDragHandler, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
    {
        #region Fields
        [SerializeField]
        private RawImage _rawImage = null;
        [SerializeField]
        private float _decelerationRate = 0.001f;
        [SerializeField]
        Transform _playerWorldMapMarkersViewRoot = null;
        /// <summary>
        /// The renderer's bounds enlarged by 200 on X and 100 on Z (100 and 50 per side); this is
        /// the area the view is kept inside.
        /// </summary>
        private Bounds _worldMapBounds;
        /// <summary>
        /// The visible world area, centred on the camera. With zoom 50 and aspect 2 it spans 200 by
        /// 100 on X and Z, and MoveRelative keeps its centre in step with the camera.
        /// </summary>
        private Bounds _screenMapBound;
        #endregion
        #region Properties

        /// <summary>
        /// Null means no auto-pan. It is set only by SetPosition and cleared by every pointer
        /// handler and on enable and disable.
        /// </summary>
        protected Vector3? AutoMovingTarget { get; set; }
        protected bool IsDraging { get; set; }
        protected PointerEventData PointDownEventData { get; set; }
        protected Vector3 DragOffset { get; set; }
        protected Vector3 Velocity { get; set; }

        #endregion

        #region Unity

        protected override void OnEnable()
        {
            var worldMapRender = WorldMapRender.Instance;
            worldMapRender.SwitchToWorldMap();
            worldMapRender.SetTextureSize(1024, 1024);
            worldMapRender.SetAspect(RectTransform.rect.width / RectTransform.rect.height);
            worldMapRender.EnableCamera();
            _rawImage.texture = worldMapRender.RenderTexture;

            AutoMovingTarget = null;

            worldMapRender.CalculateWorld2TextureScale();

            base.OnEnable();

            WorldMapRender.Instance.SetToPlayerPosition();
            CreatePlayerWorldMapMarkersView();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            AutoMovingTarget = null;

            var worldMapRender = WorldMapRender.Instance;
            if (worldMapRender != null)
                worldMapRender.DisableCamera();
        }

        protected override void Start()
        {
            base.Start();

            // Forces the nearest parent layout controller to lay out now, so this rect has its
            // final size early.
            var layoutController = GetComponentInParent<ILayoutController>() as MonoBehaviour;
            if (layoutController != null)
                LayoutRebuilder.ForceRebuildLayoutImmediate(layoutController.transform as RectTransform);
        }

        protected virtual void LateUpdate()
        {
            // While dragging, velocity chases the frame's drag delta at a rate of 10 per second,
            // so releasing carries momentum. The pressed pointer is dropped so a drag never
            // triggers the debug teleport.
            if (IsDraging && AutoMovingTarget == null)
            {
                PointDownEventData = null;
                Velocity = Vector3.Lerp(Velocity, DragOffset, Time.unscaledDeltaTime * 10.0f);
            }
            else
            {
                if (AutoMovingTarget != null)
                {
                    // Auto-pan takes the camera position minus the target, capped at 20 units.
                    // MoveRelative negates it, so the camera steps up to 20 units per frame toward
                    // the target.
                    Velocity = Vector3.ClampMagnitude(WorldMapRender.Instance.WorldCamera.transform.position - AutoMovingTarget.Value, 20.0f);
                }

                // When out of bounds, SmoothDamp is used only for the velocity it writes. That
                // velocity is seeded with the current Velocity and pulls the view back over about
                // 0.1 s, and multiplying by the frame time turns it into this frame's step.
                Vector3 constrainOffset = CalculateConstrainOffset();
                if (constrainOffset.sqrMagnitude > 0.001f)
                {
                    Vector3 velocity = Velocity;
                    Vector3.SmoothDamp(WorldMapRender.Instance.WorldCamera.transform.position - constrainOffset, WorldMapRender.Instance.WorldCamera.transform.position, ref velocity, 0.1f, float.MaxValue, Time.unscaledDeltaTime);
                    Velocity = velocity * Time.unscaledDeltaTime;
                }
                else
                {
                    // Otherwise inertia decays by _decelerationRate per second of unscaled time:
                    // at 0.001, half a second leaves about 3.2% and one second leaves 0.1%. Tiny
                    // velocities snap to zero so movement stops.
                    if (Velocity.sqrMagnitude < 0.001f)
                        Velocity = Vector3.zero;
                    else
                        Velocity *= Mathf.Pow(_decelerationRate, Time.unscaledDeltaTime);
                }

                if (Velocity != Vector3.zero)
                    MoveRelative(Velocity);

                Vector2 localPoint;
                // Debug long press: converts the press point to local panel units and scales it by
                // World2Texture over WorldMapTextureScale into a world offset from the camera
                // centre. It teleports only once, because the pointer is cleared first.
                if (PointDownEventData != null && HelperFunctions.IsDebugMode &&
                    (Time.unscaledTime - PointDownEventData.clickTime) > 2.0f &&
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(
                        transform as RectTransform,
                        PointDownEventData.pressPosition,
                        PointDownEventData.pressEventCamera,
                        out localPoint))
                {
                    Vector3 worldPosition = WorldMapRender.Instance.WorldCamera.transform.position;
                    worldPosition.x += localPoint.x * WorldMapRender.Instance.World2Texture.x / WorldMapTextureScale.x;
                    worldPosition.z += localPoint.y * WorldMapRender.Instance.World2Texture.y / WorldMapTextureScale.y;

                    PointDownEventData = null;
                    TeleportPlayer(worldPosition);
                }
            }

            // Cleared each frame so only drag deltas from the current frame feed the velocity.
            DragOffset = Vector3.zero;

            // Markers are placed after the camera has moved for this frame.
            UpdateChildTransforms();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            if (isActiveAndEnabled)
            {
                var worldMapRender = WorldMapRender.Instance;

                TorralioLogger.Log("WorldMap aspect " + (RectTransform.rect.width / RectTransform.rect.height), null);
                worldMapRender.SetAspect(RectTransform.rect.width / RectTransform.rect.height);
                worldMapRender.CalculateWorld2TextureScale();
            }
        }

        protected override void CalculateWorldMapTextureScale()
        {
            WorldMapRender renderer = WorldMapRender.Instance;

            _worldMapBounds = renderer.WorldMapBounds;
            _worldMapBounds.size = _worldMapBounds.size + new Vector3(200, 0, 100);

            TorralioLogger.Log("WorldMap _worldMapBounds " + _worldMapBounds, null);

            _screenMapBound = new Bounds(renderer.WorldCamera.transform.position,
                new Vector3(renderer.Zoom * 2.0f * renderer.WorldCamera.aspect, _worldMapBounds.size.y, renderer.Zoom * 2.0f));


            TorralioLogger.Log("WorldMap _screenMapBound " + _screenMapBound, null);

            // Both bounds are set before the base calculation runs.
            base.CalculateWorldMapTextureScale();
        }
        #endregion

        private void MoveRelative(Vector3 relative)
        {
            // Negated because dragging the content one way moves the camera the other way; the
            // camera position returned by the renderer becomes the new screen-bound centre.
            relative *= -1;
            _screenMapBound.center = WorldMapRender.Instance.SetRelativePosition(relative);
        }

        private Vector3 CalculateConstrainOffset()
        {
            // Works on the X/Z plane only; the 2D constraint offset is lifted back to X and Z,
            // with Y left at 0.
            Vector2 minScreen = new Vector2(_screenMapBound.min.x, _screenMapBound.min.z);
            Vector2 maxScreen = new Vector2(_screenMapBound.max.x, _screenMapBound.max.z);
            Vector2 minWorld = new Vector2(_worldMapBounds.min.x, _worldMapBounds.min.z);
            Vector2 maxWorld = new Vector2(_worldMapBounds.max.x, _worldMapBounds.max.z);

            Vector2 sub = UGUITools.ConstrainRect(minScreen, maxScreen, minWorld, maxWorld);

            return new Vector3(sub.x, 0, sub.y);
        }

        private void CreatePlayerWorldMapMarkersView()
        {
            var view = ViewFactory.GetOrCreateView<IEntity, IPlayerWorldMapMarkersView>(PlayerManager.Instance.Player);
            _playerWorldMapMarkersViewRoot.AddChild(view.ToAbstractView().transform, false);
        }

        private void TeleportPlayer(Vector3 worldPosition)
        {
            var navigationSystem = (NavigationSystem)GameEngine.Instance.NavigationSystem;
            var vehicleInfo = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
            var vehicle = WorldContainer.Instance.CurrentPlayerVehicle;
            if (vehicle != null && navigationSystem != null)
            {
                bool cachedRenderState = navigationSystem.IsEnabled;
                // Navigation is switched off while the vehicle is moved and the zone is forcibly
                // updated, then restored to its earlier state.
                navigationSystem.IsEnabled = false;

                vehicle.transform.position = worldPosition;
                navigationSystem.UpdateCurrentZone(vehicle, true);

                navigationSystem.IsEnabled = cachedRenderState;

                // Projects the player onto the current link, with straight-line distances giving
                // the link parameter; for example, a 40-unit link with the projection 10 units
                // from First gives 0.25. The point is raised 0.2 up, and the heading follows the
                // link's tangent there.
                float length = Vector3.Distance(navigationSystem.CurrentPlayerLink.First.Position, navigationSystem.CurrentPlayerLink.Second.Position);
                float distance = Vector3.Distance(navigationSystem.CurrentPlayerLink.First.Position, navigationSystem.CurrentPlayerProjection);
                Vector3 playerPosition =
                    navigationSystem.CurrentPlayerLink.GetPointOnLink(distance / length) + Vector3.up*0.2f;


                var linkDir = navigationSystem.CurrentPlayerLink.GetFirstDerivativeOnLink(distance / length);
                var playerRotation = Quaternion.LookRotation(linkDir, Vector3.up);

                // The actual move is posted as events: a teleport to the computed position and
                // yaw, then an instant load end.
                GameEventSystem.Instance.AddEvent(
                    new TeleportToPositionControlEvent(vehicleInfo, playerPosition.ToVector3g(), playerRotation.eulerAngles.y));
                GameEventSystem.Instance.AddEvent(new InstantLoadEndEvent());
            }
        }

        #region Event_Handlers

        public void OnBeginDrag(PointerEventData eventData)
        {
            AutoMovingTarget = null;
            IsDraging = true;
            Velocity = Vector3.zero;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            AutoMovingTarget = null;
            IsDraging = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The screen delta's Y drives both Y and Z. X and Z are converted from pixels to world
            // units through World2Texture, the panel's scale and WorldMapTextureScale.
            Vector3 relative = new Vector3(eventData.delta.x, eventData.delta.y, eventData.delta.y);
            relative.x = relative.x * WorldMapRender.Instance.World2Texture.x / transform.lossyScale.x / WorldMapTextureScale.x;
            relative.z = relative.z * WorldMapRender.Instance.World2Texture.y / transform.lossyScale.z / WorldMapTextureScale.y;

            // Past the bounds, the drag is damped by how far out the view is: with an extent of
            // 100 and an offset of 25, the move is scaled to 0.75.
            Vector3 constrainOffset = CalculateConstrainOffset();
            if (constrainOffset.magnitude > 0.001f)
            {
                relative.x = relative.x * ((_screenMapBound.extents.x - Mathf.Abs(constrainOffset.x)) / _screenMapBound.extents.x);
                relative.z = relative.z * ((_screenMapBound.extents.z - Mathf.Abs(constrainOffset.z)) / _screenMapBound.extents.z);
            }

            MoveRelative(relative);
            // Stored for LateUpdate, which turns it into momentum.
            DragOffset = relative;

            AutoMovingTarget = null;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click that ends a drag changes nothing; a plain click stops auto-panning.
            if (eventData.dragging)
            {
                return;
            }

            AutoMovingTarget = null;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            AutoMovingTarget = null;
            // Stored for the debug long-press check in LateUpdate and released on pointer up.
            PointDownEventData = eventData;
            eventData.Reset();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            AutoMovingTarget = null;
            PointDownEventData = null;
        }

        public void SetPosition(Vector3 worldPosition, bool immediate)
        {
            // Velocity is zeroed either way so leftover inertia does not fight the move. Immediate
            // jumps the renderer straight to the position; otherwise LateUpdate pans there.
            Velocity = Vector3.zero;
            if (immediate)
            {
                WorldMapRender.Instance.SetPosition(worldPosition);
            }
            else
                AutoMovingTarget = worldPosition;
        }
        #endregion

    }
}
