using System.Collections;
using System.Collections.Generic;
using ParkingMania2.LocalizationSystem;
using UnityEngine;

namespace ParkingMania2
{
    /// <summary>
    /// Unity helpers shared across the game: the debug flag, bounds of a hierarchy, child and
    /// component lookup, colours, real-time waits and the parking tests of one box inside another.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// Part of the free room of a parking place the vehicle may leave on either side to count
        /// as Perfect; twice this counts as Good.
        /// </summary>
        private const float PerfectOffsetPart = 0.25f;

        /// <summary>
        /// Largest yaw difference, in degrees, of a Perfect parking; twice this counts as Good.
        /// </summary>
        private const float PerfectAngle = 5f;

        /// <summary>
        /// Cheats, debug windows and debug logging are on in debug builds only.
        /// </summary>
        public static bool IsDebugMode
        {
            get { return Debug.isDebugBuild; }
        }

        #region Bounds

        /// <summary>
        /// Bounds of the renderers (and colliders) under root, in root's local space. With nothing
        /// to measure, the bounds are empty at the local origin.
        /// </summary>
        public static Bounds GetLocalBounds(Transform root, bool useColliders = false, bool useRenderers = true, bool includeInactive = false)
        {
            var result = new Bounds(Vector3.zero, Vector3.zero);
            var first = true;
            foreach (var bounds in CollectBounds(root, useColliders, useRenderers, includeInactive))
            {
                foreach (var corner in Corners(bounds))
                {
                    var local = root.InverseTransformPoint(corner);
                    if (first)
                    {
                        result = new Bounds(local, Vector3.zero);
                        first = false;
                    }
                    else
                    {
                        result.Encapsulate(local);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// World bounds of the renderers (and colliders) under root. With nothing to measure, the
        /// bounds are empty at root's position.
        /// </summary>
        public static Bounds GetBounds(Transform root, bool useColliders = false, bool useRenderers = true, bool includeInactive = false)
        {
            var result = new Bounds(root.position, Vector3.zero);
            var first = true;
            foreach (var bounds in CollectBounds(root, useColliders, useRenderers, includeInactive))
            {
                if (first)
                {
                    result = bounds;
                    first = false;
                }
                else
                {
                    result.Encapsulate(bounds);
                }
            }
            return result;
        }

        private static IEnumerable<Bounds> CollectBounds(Transform root, bool useColliders, bool useRenderers, bool includeInactive)
        {
            if (useRenderers)
            {
                foreach (var renderer in root.GetComponentsInChildren<Renderer>(includeInactive))
                    yield return renderer.bounds;
            }
            if (useColliders)
            {
                foreach (var collider in root.GetComponentsInChildren<Collider>(includeInactive))
                    yield return collider.bounds;
            }
        }

        private static IEnumerable<Vector3> Corners(Bounds bounds)
        {
            var min = bounds.min;
            var max = bounds.max;
            for (var i = 0; i < 8; i++)
            {
                yield return new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
            }
        }

        #endregion

        #region Hierarchy

        public static Transform FindOrCreate(GameObject root, string childName)
        {
            return FindOrCreate(root.transform, childName);
        }

        /// <summary>
        /// The direct child of that name, or a new empty child at the parent's origin.
        /// </summary>
        public static Transform FindOrCreate(Transform root, string childName)
        {
            var child = root.Find(childName);
            if (child == null)
            {
                child = new GameObject(childName).transform;
                child.SetParent(root, false);
            }
            return child;
        }

        public static T GetOrCreateComponent<T>(GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }

        #endregion

        /// <summary>
        /// Hue, saturation and value in 0..1 to an opaque colour.
        /// </summary>
        public static Color HSVToRGB(float h, float s, float v)
        {
            h = Mathf.Repeat(h, 1f) * 6f;
            var sector = Mathf.FloorToInt(h);
            var f = h - sector;
            var p = v * (1f - s);
            var q = v * (1f - s * f);
            var t = v * (1f - s * (1f - f));
            switch (sector % 6)
            {
                case 0: return new Color(v, t, p, 1f);
                case 1: return new Color(q, v, p, 1f);
                case 2: return new Color(p, v, t, 1f);
                case 3: return new Color(p, q, v, 1f);
                case 4: return new Color(t, p, v, 1f);
                default: return new Color(v, p, q, 1f);
            }
        }

        /// <summary>
        /// Waits in real time, so it keeps counting while Time.timeScale is 0.
        /// </summary>
        public static IEnumerator WaitForRealSeconds(float seconds)
        {
            var end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end)
            {
                yield return null;
            }
        }

        #region Parking

        /// <summary>
        /// True when all eight corners of the inner box lie within the outer box. Each box is given
        /// by its bounds in the local space of its transform.
        /// </summary>
        public static bool ObjectInsideObject(Transform inner, Bounds innerLocalBounds, Transform outer, Bounds outerLocalBounds)
        {
            foreach (var corner in Corners(innerLocalBounds))
            {
                if (!outerLocalBounds.Contains(outer.InverseTransformPoint(inner.TransformPoint(corner))))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// How well the inner box sits in the outer one: the shift of its centre against the free
        /// room on each side, and its yaw against the outer box (either way round).
        /// </summary>
        public static PlayerKeyBuilder.ParkedQuality GetParkedQuality(Transform inner, Bounds innerLocalBounds, Transform outer, Bounds outerLocalBounds)
        {
            var center = outer.InverseTransformPoint(inner.TransformPoint(innerLocalBounds.center)) - outerLocalBounds.center;
            var innerSize = Vector3.Scale(innerLocalBounds.size, inner.lossyScale);
            var outerSize = Vector3.Scale(outerLocalBounds.size, outer.lossyScale);
            var roomX = Mathf.Max(0.01f, (outerSize.x - innerSize.x) / 2f);
            var roomZ = Mathf.Max(0.01f, (outerSize.z - innerSize.z) / 2f);
            var offset = Mathf.Max(Mathf.Abs(center.x * outer.lossyScale.x) / roomX, Mathf.Abs(center.z * outer.lossyScale.z) / roomZ);

            var angle = Mathf.Abs(Mathf.DeltaAngle(inner.eulerAngles.y, outer.eulerAngles.y));
            angle = Mathf.Min(angle, 180f - angle);

            if (offset <= PerfectOffsetPart && angle <= PerfectAngle)
                return PlayerKeyBuilder.ParkedQuality.Perfect;
            if (offset <= PerfectOffsetPart * 2f && angle <= PerfectAngle * 2f)
                return PlayerKeyBuilder.ParkedQuality.Good;
            return PlayerKeyBuilder.ParkedQuality.Normal;
        }

        #endregion
    }
}
