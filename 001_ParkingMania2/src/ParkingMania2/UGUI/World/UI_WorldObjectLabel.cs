/*
 * World-anchored text label that, after the base positioning, adds a shift to keep its rect within
 * the canvas pixel rect when the canvas is nested.
 */
using UnityEngine;
using TMPro;

namespace ParkingMania2.UGUI.World
{
    public class UI_WorldObjectLabel : UI_WorldObject
    {
        public TextMeshProUGUI Label;

        protected override void UpdateScreenPosition()
        {
            base.UpdateScreenPosition();

            var screen = Canvas.pixelRect; // Screen rect
            var widg = CanvasChild.rect; // Parent widget rect
            if (Canvas != null && !Canvas.isRootCanvas)
            {
                // On a nested canvas, the local rect is moved by the child's position to compare
                // it in the same space as the screen rect.
                widg.position += (Vector2)CanvasChild.transform.position;
            }
            var shift = new Vector3(1, 1, 1);

            float a = 0, b = 0;

            if (Canvas != null && !Canvas.isRootCanvas)
            {
                // horizontal
                if ((a = widg.xMin - screen.xMin) < 0.00f) shift.x = -a;
                else if ((a = widg.xMax - screen.xMax) > 0.00f) shift.x = -a;
                // vertical
                if ((b = widg.yMin - screen.yMin) < 0.00f) shift.y = -b;
                else if ((b = widg.yMax - screen.yMax) > 0.00f) shift.y = -b;
            }

            CanvasChild.position += shift;
        }
    }
}
