using UnityEngine;

namespace ParkingMania2.Economy.Visualization
{
    /// <summary>
    /// Camera that photographs one object into a texture on demand: it frames the object's
    /// renderers from ViewDirection and renders only the given layers.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class PreviewCamera : MonoBehaviour
    {
        /// <summary>
        /// Direction from the object to the camera, in world space.
        /// </summary>
        public Vector3 ViewDirection = new Vector3(-1f, 0.6f, 1f);

        private Camera _camera;

        private void Awake()
        {
            _camera = GetComponent<Camera>();
            // Renders only when a preview is asked for.
            _camera.enabled = false;
        }

        public void GetPreview(GameObject target, int layerMask, RenderTexture texture)
        {
            var bounds = HelperFunctions.GetBounds(target.transform, false, true, false);
            var radius = Mathf.Max(bounds.extents.magnitude, 0.01f);
            var distance = radius / Mathf.Sin(_camera.fieldOfView * 0.5f * Mathf.Deg2Rad);

            transform.position = bounds.center + ViewDirection.normalized * distance;
            transform.LookAt(bounds.center);
            _camera.nearClipPlane = Mathf.Max(0.01f, distance - radius);
            _camera.farClipPlane = distance + radius;
            _camera.cullingMask = layerMask;
            _camera.targetTexture = texture;
            _camera.Render();
            _camera.targetTexture = null;
        }
    }
}
