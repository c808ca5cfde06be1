/*
 * Result of a geometry search: a found flag, the point, and a list of neighboring points.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ParkingMania2.Geometry
{
    public struct GeometryFindResult
    {
        public bool Found;

        public Vector3 Point;

        public List<Vector3> Neighboring;
    }
}
