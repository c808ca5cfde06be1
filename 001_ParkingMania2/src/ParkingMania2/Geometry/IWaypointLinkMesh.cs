/*
 * Declares a waypoint link's Unity Mesh with a settable width, mesh calculation and update, length
 * filling over the whole link or from a start within a total, and a size query.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace ParkingMania2.Geometry
{
    public interface IWaypointLinkMesh
    {
        Mesh Mesh { get; }

        float Width { get; set; }

        void CaclulateMesh();

        void FillLength();

        void FillLength(float startLength, float totalLength);

        void UpdateMesh();

        long Size();
    }
}
