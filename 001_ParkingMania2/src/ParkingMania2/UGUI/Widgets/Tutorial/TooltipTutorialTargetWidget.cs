/*
 * Supplies a tutorial tooltip with the on-screen area it points at, plus the arrow's world
 * position, scale and angle. The arrow's position, scale and angle all apply the same
 * FlipHorizontal and FlipVertical mirroring. This keeps them consistent when the widget is
 * mirrored. The rectangle and the arrow position are both measured against Viewport, so changing
 * the viewport moves both together.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Geometry;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets.Tutorial
{
    public class TooltipTutorialTargetWidget : BaseWidget, ITooltipTutorialTarget, IFlipableWidget
    {
        [SerializeField]
        private RectTransform _viewport;

        [SerializeField]
        private float _arrowAngle;

        [SerializeField]
        private Vector2 _arrowNormalziedPosition = new Vector2(0.5f, 0.85f);

        [SerializeField]
        private Vector3 _arrowScale = Vector3.one;

        public bool FlipHorizontal { get; set; }

        public bool FlipVertical { get; set; }

        public Vector2 ArrowNormalziedPosition
        {
            get { return _arrowNormalziedPosition; }
            set { _arrowNormalziedPosition = value; }
        }

        public Vector3 ArrowScale
        {
            get { return _arrowScale; }
            set { _arrowScale = value; }
        }
        public float ArrowAngle
        {
            get { return _arrowAngle; }
            set { _arrowAngle = value; }
        }
        /// <summary>
        /// Falls back to this widget's own RectTransform when no viewport is assigned. Once
        /// resolved, the fallback is cached in the field.
        /// </summary>
        public RectTransform Viewport
        {
            get
            {
                if (_viewport == null)
                {
                    _viewport = RectTransform;
                }

                return _viewport;
            }
        }

        public Rect2g GetVisibleRect2g()
        {
            return GetVisibleRect().ToRect2g();
        }

        public Vector3g GetArrowPosition()
        {
            // The normalized point is mirrored inside the unit square. For example, (0.5, 0.85)
            // with FlipVertical becomes (0.5, 0.15). It is then mapped into the viewport's local
            // rect and converted to world space.
            var arrowPosition = _arrowNormalziedPosition;

            if (FlipHorizontal)
            {
                arrowPosition.x = 1f - arrowPosition.x;
            }
            if (FlipVertical)
            {
                arrowPosition.y = 1f - arrowPosition.y;
            }

            return Viewport.TransformPoint(Rect.NormalizedToPoint(Viewport.rect, arrowPosition)).ToVector3g();
        }

        public Vector3g GetArrowScale()
        {
            var scale = _arrowScale;

            // Only the sign of each axis of the parent's world scale is used, not its size. So a
            // mirrored parent (for example x = -2) mirrors the arrow on that axis without resizing
            // it.
            if (transform.parent != null)
            {
                var parentScale = transform.parent.lossyScale;
                scale = Vector3.Scale(
                    new Vector3(
                    Mathf.Sign(parentScale.x),
                    Mathf.Sign(parentScale.y),
                    Mathf.Sign(parentScale.z)), _arrowScale);
            }

            if (FlipHorizontal)
            {
                scale.x *= -1f;
            }
            if (FlipVertical)
            {
                scale.y *= -1f;
            }

            return scale.ToVector3g();
        }

        public float GetArrowAngle()
        {
            var angle = _arrowAngle;

            if (transform.parent != null)
            {
                var parentScale = transform.parent.lossyScale;
                // Mirroring exactly one axis reverses the direction of rotation, so the angle
                // takes the sign of x*y. Each flip negates the angle again, so 30 becomes -30 with
                // one flip and 30 with both.
                angle = Mathf.Sign(parentScale.x * parentScale.y) * _arrowAngle;
            }

            if (FlipHorizontal)
            {
                angle *= -1f;
            }
            if (FlipVertical)
            {
                angle *= -1f;
            }

            return angle;
        }

        public Rect GetVisibleRect()
        {
            return Viewport.GetWorldRect();
        }
    }
}
