using ParkingMania2.Waypoints;
using UnityEngine;

namespace ParkingMania2.Geometry
{
    /// <summary>
    /// Link strip for the arrow drawn on the road. Its first part can be left out, so the arrow
    /// starts at the player rather than behind.
    /// </summary>
    public class WaypointArrowLinkMesh : WaypointLinkMesh
    {
        private float _ignoreBeginLength;

        public WaypointArrowLinkMesh(WaypointLink link, float width) : base(link, width)
        {
        }

        /// <summary>
        /// Vertex pairs closer than length to the link's start are moved onto the first pair at or
        /// past it, which leaves their triangles empty.
        /// </summary>
        public void SetIgnoreBeginLength(float length)
        {
            if (!Mathf.Approximately(_ignoreBeginLength, length))
            {
                _ignoreBeginLength = length;
                MarkDirty();
            }
        }

        protected override Vector3[] GetVertices()
        {
            var vertices = (Vector3[]) _vertices.Clone();
            int first = 0;
            while (first < _sampleLengths.Length - 1 && _sampleLengths[first] < _ignoreBeginLength)
            {
                first++;
            }
            for (int i = 0; i < first; i++)
            {
                vertices[2*i] = _vertices[2*first];
                vertices[2*i + 1] = _vertices[2*first + 1];
            }
            return vertices;
        }
    }
}
