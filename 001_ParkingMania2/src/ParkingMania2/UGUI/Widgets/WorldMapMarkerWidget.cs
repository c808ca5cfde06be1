/*
 * Map marker that, after the base positioning, pulls itself back inside its parent's rect when
 * CanBeClamped allows. It reports whether it was moved through Clamped, and exposes a
 * NormalizedOffset between 0 and 1 derived from how its rect relates to the bounds. The empty
 * LateUpdate stops the base per-frame work, so the position changes only through UpdatePosition.
 */
using System.Linq;
using UnityEngine;
using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Widgets
{
    public class WorldMapMarkerWidget : MapElementWidget
    {
        [SerializeField]
        private RectTransform[] _visibleRectTransforms = null;
        [SerializeField]
        private RectTransform[] _normalizedRectTransforms = null;

        public bool Clamped { get; protected set; }
        public float NormalizedOffset { get; protected set; }

        protected override void LateUpdate()
        {
            //Do nothing
        }

        protected override void UpdatePosition()
        {
            base.UpdatePosition();

            if (Parent == null)
                return;

            if (!CanBeClamped)
            {
                return;
            }

            RectTransform src = _movedRectTransform;
            RectTransform boundsSrc = Parent.RectTransform;

            // Both unions start from the first rect, so each array needs at least one element.
            Rect visibleTransformsRect = _visibleRectTransforms
                .Aggregate(_visibleRectTransforms.First().GetWorldRect(), 
                (r, t) => r.Encapsulate(t));
            Rect normalizedTransformsRect = _normalizedRectTransforms
                .Aggregate(_normalizedRectTransforms.First().GetWorldRect(), 
                (r, t) => r.Encapsulate(t));

            Rect boundsRect = boundsSrc.GetWorldRect();

            Vector2 relation = UGUITools.RelationRect(normalizedTransformsRect.min, normalizedTransformsRect.max, boundsRect.min, boundsRect.max);
            Vector2 minus = relation;
            if (normalizedTransformsRect.width > 0 && normalizedTransformsRect.height > 0)
            {
                // Uses the tighter axis of the relation, measured in marker sizes. After clamping,
                // a ratio of 1 maps to 0, 0 maps to 0.5 and -1 maps to 1. A zero-width or
                // zero-height rect skips the division and gives 0.
                NormalizedOffset = Mathf.Min(minus.x / normalizedTransformsRect.width, minus.y / normalizedTransformsRect.height);
                NormalizedOffset = Mathf.Clamp(NormalizedOffset, -1, 1);
                NormalizedOffset = (NormalizedOffset - 1) / -2;//сдвинули последовательность -1:1 в последовательность 1:0 для того, чтобы иконка при приближении к границе с нуля начинала уменьшаться
            }
            else
            {
                NormalizedOffset = 0;
            }

            // The visible rect's overshoot is subtracted from the moved transform; shifts of at
            // least 0.01 units count as clamped.
            Vector2 sub = UGUITools.ConstrainRect(visibleTransformsRect.min, visibleTransformsRect.max, boundsRect.min, boundsRect.max);
            src.position -= new Vector3(sub.x, sub.y, 0);
            Clamped = sub.sqrMagnitude >= 0.0001f;
        }
    }
}
