using ParkingMania2.Waypoints;
using UnityEngine;

namespace ParkingMania2.Geometry
{
    /// <summary>
    /// Strip along a link, one pair of vertices about every unit of its length. uv.x carries the
    /// position along the drawn path (FillLength), uv.y the side (0 left, 1 right), and the
    /// normals point to the vertex's side, so a shader can widen the strip. Width float.MaxValue
    /// leaves the widening to the shader and keeps the vertices on the centre line.
    /// </summary>
    public class WaypointLinkMesh : IWaypointLinkMesh
    {
        private const float SampleStep = 1f;

        protected readonly WaypointLink _link;
        protected Vector3[] _vertices = new Vector3[0];
        protected float[] _sampleLengths = new float[0];
        private Vector3[] _normals = new Vector3[0];
        private Vector2[] _uv = new Vector2[0];
        private int[] _triangles = new int[0];
        private bool _dirty;

        public WaypointLinkMesh(WaypointLink link, float width)
        {
            _link = link;
            Width = width;
            Mesh = new Mesh();
        }

        public Mesh Mesh { get; private set; }

        public float Width { get; set; }

        public void CaclulateMesh()
        {
            float linkLength = _link.DirectLinkLength;
            int samples = Mathf.Max(2, Mathf.CeilToInt(linkLength/SampleStep) + 1);
            float halfWidth = Width >= float.MaxValue ? 0f : Width/2f;
            _vertices = new Vector3[samples*2];
            _normals = new Vector3[samples*2];
            _uv = new Vector2[samples*2];
            _sampleLengths = new float[samples];
            _triangles = new int[(samples - 1)*6];
            float length = 0f;
            Vector3 previous = _link.GetPointOnLink(0f);
            for (int i = 0; i < samples; i++)
            {
                float t = (float) i/(samples - 1);
                Vector3 point = _link.GetPointOnLink(t);
                Vector3 tangent = _link.GetFirstDerivativeOnLink(t);
                tangent.y = 0f;
                Vector3 side = Vector3.Cross(Vector3.up, tangent).normalized;
                length += Vector3.Distance(previous, point);
                previous = point;
                _sampleLengths[i] = length;
                _vertices[2*i] = point - side*halfWidth;
                _vertices[2*i + 1] = point + side*halfWidth;
                _normals[2*i] = -side;
                _normals[2*i + 1] = side;
                _uv[2*i] = new Vector2(0f, 0f);
                _uv[2*i + 1] = new Vector2(0f, 1f);
                if (i > 0)
                {
                    int v = 2*(i - 1);
                    int index = 6*(i - 1);
                    _triangles[index] = v;
                    _triangles[index + 1] = v + 2;
                    _triangles[index + 2] = v + 1;
                    _triangles[index + 3] = v + 1;
                    _triangles[index + 4] = v + 2;
                    _triangles[index + 5] = v + 3;
                }
            }
            _dirty = true;
        }

        public void FillLength()
        {
            FillLength(0f, _sampleLengths.Length > 0 ? _sampleLengths[_sampleLengths.Length - 1] : 0f);
        }

        /// <summary>
        /// uv.x runs from startLength / totalLength at the link's start to (startLength + its
        /// length) / totalLength at its end.
        /// </summary>
        public void FillLength(float startLength, float totalLength)
        {
            for (int i = 0; i < _sampleLengths.Length; i++)
            {
                float position = totalLength > 0f ? (startLength + _sampleLengths[i])/totalLength : 0f;
                _uv[2*i].x = position;
                _uv[2*i + 1].x = position;
            }
            _dirty = true;
        }

        /// <summary>
        /// Hands changed arrays to the mesh; does nothing when nothing changed since the last call.
        /// </summary>
        public void UpdateMesh()
        {
            if (!_dirty)
            {
                return;
            }
            Mesh.Clear();
            Mesh.vertices = GetVertices();
            Mesh.normals = _normals;
            Mesh.uv = _uv;
            Mesh.triangles = _triangles;
            Mesh.RecalculateBounds();
            _dirty = false;
        }

        /// <summary>
        /// Bytes held by the vertex data and the triangle indices.
        /// </summary>
        public long Size()
        {
            return _vertices.Length*(12L + 12L + 8L) + _triangles.Length*4L + _sampleLengths.Length*4L;
        }

        protected virtual Vector3[] GetVertices()
        {
            return _vertices;
        }

        protected void MarkDirty()
        {
            _dirty = true;
        }
    }
}
