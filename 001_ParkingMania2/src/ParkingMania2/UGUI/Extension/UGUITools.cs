using System;
using System.Collections;
using System.Collections.Generic;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Extension
{
    /// <summary>
    /// uGUI helpers: parenting, component lookup, rect math in world space and real-time waits.
    /// </summary>
    public static class UGUITools
    {
        #region Hierarchy

        /// <summary>
        /// By default the child keeps its local layout rather than its world position.
        /// </summary>
        public static void AddChild(this Transform parent, Transform child, bool worldPositionStays = false)
        {
            child.SetParent(parent, worldPositionStays);
        }

        public static void AddChilds(this Transform parent, IEnumerable<Transform> children, bool worldPositionStays = false)
        {
            foreach (var child in children)
            {
                parent.AddChild(child, worldPositionStays);
            }
        }

        public static T GetOrCreateComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }

        /// <summary>
        /// Visits every T at or below root, inactive objects included.
        /// </summary>
        public static void ForEachComponentInChildren<T>(this Component root, Action<T> action)
        {
            foreach (var component in root.GetComponentsInChildren<T>(true))
            {
                action(component);
            }
        }

        /// <summary>
        /// Puts target on the sprite point of the image, through an AttachPoint on target that
        /// follows the image.
        /// </summary>
        public static void AddAttachPoint(Vector2 attachPointPosition, Image image, RectTransform target)
        {
            var attachPoint = target.gameObject.GetOrCreateComponent<AttachPoint>();
            attachPoint.Image = image;
            attachPoint.AttachPointPosition = attachPointPosition;
            attachPoint.Update();
        }

        #endregion

        #region Rects

        /// <summary>
        /// The axis-aligned world rect around the four world corners.
        /// </summary>
        public static Rect GetWorldRect(this RectTransform rectTransform)
        {
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            float xMin = corners[0].x, yMin = corners[0].y, xMax = corners[0].x, yMax = corners[0].y;
            for (int i = 1; i < 4; i++)
            {
                xMin = Mathf.Min(xMin, corners[i].x);
                yMin = Mathf.Min(yMin, corners[i].y);
                xMax = Mathf.Max(xMax, corners[i].x);
                yMax = Mathf.Max(yMax, corners[i].y);
            }
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        /// <summary>
        /// The smallest rect holding both rect and the world rect of rectTransform.
        /// </summary>
        public static Rect Encapsulate(this Rect rect, RectTransform rectTransform)
        {
            Rect other = rectTransform.GetWorldRect();
            float xMin = Mathf.Min(rect.xMin, other.xMin);
            float yMin = Mathf.Min(rect.yMin, other.yMin);
            return new Rect(xMin, yMin, Mathf.Max(rect.xMax, other.xMax) - xMin, Mathf.Max(rect.yMax, other.yMax) - yMin);
        }

        /// <summary>
        /// How far the rect (min, max) sticks out of the bounds (boundsMin, boundsMax) on each
        /// axis: positive past the max edge, negative past the min edge, zero inside. Subtracting
        /// it moves the rect back inside; a rect larger than the bounds is aligned to the min edge.
        /// </summary>
        public static Vector2 ConstrainRect(this Vector2 min, Vector2 max, Vector2 boundsMin, Vector2 boundsMax)
        {
            return new Vector2(ConstrainAxis(min.x, max.x, boundsMin.x, boundsMax.x),
                ConstrainAxis(min.y, max.y, boundsMin.y, boundsMax.y));
        }

        private static float ConstrainAxis(float min, float max, float boundsMin, float boundsMax)
        {
            if (min < boundsMin)
            {
                return min - boundsMin;
            }
            if (max > boundsMax)
            {
                return max - boundsMax;
            }
            return 0f;
        }

        /// <summary>
        /// The distance from the rect (min, max) to the nearest edge of the bounds on each axis:
        /// positive while inside, zero on the edge, negative by the overshoot once past it.
        /// </summary>
        public static Vector2 RelationRect(Vector2 min, Vector2 max, Vector2 boundsMin, Vector2 boundsMax)
        {
            return new Vector2(Mathf.Min(min.x - boundsMin.x, boundsMax.x - max.x),
                Mathf.Min(min.y - boundsMin.y, boundsMax.y - max.y));
        }

        public static bool RectTransformIntersects(this RectTransform rectTransform, RectTransform other)
        {
            Rect a = rectTransform.GetWorldRect();
            Rect b = other.GetWorldRect();
            return a.xMin < b.xMax && b.xMin < a.xMax && a.yMin < b.yMax && b.yMin < a.yMax;
        }

        #endregion

        #region Screen and time

        public static Vector2 GetScreenResolution()
        {
            return new Vector2(Screen.width, Screen.height);
        }

        /// <summary>
        /// Waits in real time, so it runs on while the time scale is 0.
        /// </summary>
        public static IEnumerator WaitForRealTime(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Brings an angle in degrees into (-180, 180]: 270 gives -90.
        /// </summary>
        public static float WrapAngle(float angle)
        {
            angle = Mathf.Repeat(angle, 360f);
            return angle > 180f ? angle - 360f : angle;
        }

        #endregion
    }
}
