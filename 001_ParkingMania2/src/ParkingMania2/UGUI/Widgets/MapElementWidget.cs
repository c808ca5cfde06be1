using ParkingMania2.UGUI.World;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Element placed on a map widget at a world position. Its moved rect sits where the map
    /// texture shows that position: the offset from the map camera, in world units, divided by the
    /// world units per texel and scaled by the map's texel size. The element also turns by its
    /// world yaw. The position is refreshed every frame and whenever the map updates its children.
    /// </summary>
    public class MapElementWidget : BaseWidget
    {
        #region Fields
        [SerializeField]
        protected RectTransform _movedRectTransform;

        private Vector2 _worldMapTextureScale = Vector2.one;
        #endregion

        #region Properties

        /// <summary>
        /// The map the element is on; set by the map when it updates its children.
        /// </summary>
        public BaseWidget Parent { get; private set; }

        public Vector3 WorldPosition { get; set; }

        /// <summary>
        /// Yaw in degrees about the world's up axis.
        /// </summary>
        public float WorldAngle { get; set; }

        /// <summary>
        /// Whether the element may be held at the map's edge when its position lies outside.
        /// </summary>
        public bool CanBeClamped { get; set; }

        #endregion

        public void SetMap(BaseWidget parent, Vector2 worldMapTextureScale)
        {
            Parent = parent;
            _worldMapTextureScale = worldMapTextureScale;
            UpdatePosition();
        }

        protected virtual void LateUpdate()
        {
            UpdatePosition();
        }

        protected virtual void UpdatePosition()
        {
            var worldMapRender = WorldMapRender.Instance;
            if (Parent == null || worldMapRender == null || worldMapRender.World2Texture.x <= 0f || worldMapRender.World2Texture.y <= 0f)
                return;

            Vector3 offset = WorldPosition - worldMapRender.WorldCamera.transform.position;
            var localPosition = new Vector3(offset.x / worldMapRender.World2Texture.x * _worldMapTextureScale.x,
                offset.z / worldMapRender.World2Texture.y * _worldMapTextureScale.y, 0f);

            _movedRectTransform.position = Parent.RectTransform.TransformPoint(localPosition);
            _movedRectTransform.rotation = Parent.transform.rotation * Quaternion.AngleAxis(-WorldAngle, Vector3.forward);
        }
    }
}
