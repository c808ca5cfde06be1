using System;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Extension
{
    /// <summary>
    /// Makes a scroll rect's content endless. A first child that has left the viewport on the
    /// start side is moved behind the last one, and a last child that has left it on the end side
    /// is moved before the first one, one step (the distance between the first two children) away.
    /// Scrolls horizontally when the scroll rect does, vertically otherwise.
    /// </summary>
    public class InfinityScroll : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect _scrollRect;

        public event Action MovedChildFromFirstToLast;
        public event Action MovedChildFromLastToFirst;

        private void LateUpdate()
        {
            RectTransform content = _scrollRect.content;
            if (content == null || content.childCount < 2)
                return;

            int axis = _scrollRect.horizontal ? 0 : 1;
            RectTransform viewport = _scrollRect.viewport != null ? _scrollRect.viewport : (RectTransform)_scrollRect.transform;
            Rect viewRect = viewport.GetWorldRect();

            var first = (RectTransform)content.GetChild(0);
            var second = content.GetChild(1);
            var last = (RectTransform)content.GetChild(content.childCount - 1);
            Vector3 step = second.localPosition - first.localPosition;

            // Vertical content runs downward, so its start side is the top.
            bool firstOut = axis == 0
                ? first.GetWorldRect().xMax < viewRect.xMin
                : first.GetWorldRect().yMin > viewRect.yMax;
            bool lastOut = axis == 0
                ? last.GetWorldRect().xMin > viewRect.xMax
                : last.GetWorldRect().yMax < viewRect.yMin;

            if (firstOut)
            {
                first.localPosition = last.localPosition + step;
                first.SetAsLastSibling();
                if (MovedChildFromFirstToLast != null)
                    MovedChildFromFirstToLast();
            }
            else if (lastOut)
            {
                last.localPosition = first.localPosition - step;
                last.SetAsFirstSibling();
                if (MovedChildFromLastToFirst != null)
                    MovedChildFromLastToFirst();
            }
        }
    }
}
