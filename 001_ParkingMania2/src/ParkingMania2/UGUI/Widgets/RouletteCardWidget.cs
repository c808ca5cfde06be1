using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Card cell of the roulette strip. It is drawn only while it overlaps the roulette's
    /// viewport, so cells scrolled away cost nothing to draw.
    /// </summary>
    public class RouletteCardWidget : RequirementsCardWidget
    {
        private RectTransform _viewport;

        public void SetViewportRectTransform(RectTransform viewport)
        {
            _viewport = viewport;
        }

        protected virtual void LateUpdate()
        {
            if (_viewport == null)
                return;

            CanvasGroup.alpha = RectTransform.RectTransformIntersects(_viewport) ? 1f : 0f;
        }
    }
}
