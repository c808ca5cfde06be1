using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.UGUI.MiniMarker
{
    /// <summary>
    /// Marker on the round mini-map. A marker that may be clamped and lies beyond the map radius
    /// is held on the rim, in the direction of its position turned by AngleOffset (the mini-map
    /// spreads neighbouring rim markers apart through it). GlobalAngle is that direction on
    /// screen, in degrees from 0 to 360.
    /// </summary>
    public class MiniMapMarkerWidget : MapElementWidget
    {
        public bool Clamped { get; private set; }

        public float GlobalAngle { get; private set; }

        public float AngleOffset { get; set; }

        protected override void UpdatePosition()
        {
            base.UpdatePosition();

            var miniMap = Parent as MiniMapWidget;
            if (miniMap == null)
                return;

            Vector3 localPosition = miniMap.RectTransform.InverseTransformPoint(_movedRectTransform.position);
            Vector3 screenDirection = miniMap.transform.rotation * localPosition;
            GlobalAngle = Mathf.Repeat(Mathf.Atan2(screenDirection.y, screenDirection.x) * Mathf.Rad2Deg, 360f);

            Clamped = CanBeClamped && ((Vector2)localPosition).magnitude > miniMap.MapRadius;
            if (!Clamped)
                return;

            float angle = (GlobalAngle + AngleOffset) * Mathf.Deg2Rad;
            var rimScreenPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * miniMap.MapRadius;
            Vector3 rimLocalPosition = Quaternion.Inverse(miniMap.transform.rotation) * rimScreenPosition;
            _movedRectTransform.position = miniMap.RectTransform.TransformPoint(rimLocalPosition);
        }
    }
}
