/*
 * Fades the world-map text labels under this object by their distance from the screen centre.
 * Labels near the centre fade toward MaxAlpha and distant ones toward MinAlpha. The labels are
 * updated on enable and again every time the world camera reports a move.
 */
using UnityEngine;
using TMPro;

namespace ParkingMania2.UGUI.World
{
    public class LabelsContainer : MonoBehaviour
    {

        private TMP_Text[] _labels;
        private Camera _camera;

        public float MaxAlpha = .3f;
        public float MinAlpha = .1f;
        public float Radius = .3f;

        private void Awake()
        {
            // Includes inactive children. Labels added after Awake are not tracked.
            _labels = GetComponentsInChildren<TMP_Text>(true);
            _camera = WorldMapRender.Instance.WorldCamera;
        }

        private void OnEnable()
        {
            WorldMapRender.Instance.WorldCameraPositionChanged += OnWorldCameraPositionChanged;
            UpdateLabelsAlpha();
        }

        private void OnDisable()
        {
            // The render singleton may already be gone during shutdown, so there is nothing to
            // unsubscribe from.
            if (!WorldMapRender.Instance)
            {
                return;
            }
            WorldMapRender.Instance.WorldCameraPositionChanged -= OnWorldCameraPositionChanged;
        }

        private void OnWorldCameraPositionChanged(Vector3 vector3)
        {
            UpdateLabelsAlpha();
        }

        private void UpdateLabelsAlpha()
        {
            foreach (var label in _labels)
            {
                var color = label.color;

                var pos = _camera.WorldToViewportPoint(label.transform.position);
                // Moves the origin to the screen centre and scales x by the aspect ratio, so the
                // distance is measured in screen heights.
                pos.x = _camera.aspect * pos.x - 0.5f * _camera.aspect;
                pos.y = pos.y - 0.5f;

                var r = Mathf.Sqrt(pos.x * pos.x + pos.y * pos.y);
                // Example at aspect 16/9 with Radius 0.3. A label at viewport (0.75, 0.5) gets x ≈
                // 0.444 and r ≈ 0.444, so a ≈ -0.48 and the alpha clamps to MinAlpha 0.1. At the
                // centre, r = 0 and the alpha is MaxAlpha 0.3.
                var a = 1 - r / Radius;

                color.a = Mathf.Clamp(a * MaxAlpha, MinAlpha, MaxAlpha);
                label.color = color;
            }
        }
    }
}
