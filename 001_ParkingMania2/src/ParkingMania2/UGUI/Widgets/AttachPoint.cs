/*
 * Each frame, including in edit mode, places this widget on a point of Image given in sprite
 * pixels relative to the sprite centre, rescaled to the image's current rect size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets
{
    [ExecuteInEditMode]
    public class AttachPoint : BaseWidget
    {
        public Image Image;
        public Vector2 AttachPointPosition;

        public void Update()
        {
            if (Image.sprite == null ||
                Image.isActiveAndEnabled == false)
            {
                return;
            }
            
            var imageRectTransform = Image.rectTransform;
            // This moves the origin from the pivot to the rect centre; pivot (0, 0) on a 200×100
            // rect gives (100, 50).
            var pivotOffset = new Vector2((0.5f - imageRectTransform.pivot.x) * imageRectTransform.rect.width,
                (0.5f - imageRectTransform.pivot.y) * imageRectTransform.rect.height);

            // A 200-unit-wide rect showing a 100-pixel sprite gives 2, so an x of 10 maps to 20.
            var scale = new Vector2(imageRectTransform.rect.width / Image.sprite.rect.width,
                imageRectTransform.rect.height / Image.sprite.rect.height);
            
            RectTransform.position = imageRectTransform.TransformPoint(pivotOffset + Vector2.Scale(AttachPointPosition, scale));
        }
    }
}
