/*
 * Positions a three-part tooltip: the whole body is kept inside the UI root, and a centre piece
 * points at the target. The left and right pieces are stretched to fill the space between the
 * body's edges and the centre piece.
 */
namespace ParkingMania2.UGUI.Widgets
{
    using UnityEngine;
    using UnityEngine.UI;

    using ParkingMania2.UGUI.Extension;


    #region Requirements
    #endregion


    [ExecuteInEditMode]
    public class TooltipWidget : BaseWidget
    {
        #region Non-public variables
        [SerializeField]
        private RectTransform _leftPartTransform;
        [SerializeField]
        private RectTransform _centerPartTransform;
        [SerializeField]
        private RectTransform _rightPartTransform;
        #endregion

        #region Non-public methods

        #region MonoBehaviour
        protected override void OnEnable()
        {
            base.OnEnable();
            // Rebuilding the layout on enable means the rect sizes read by UpdatePosition already
            // fit the content.
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.RectTransform);
        }
        private void Update()
        {
        }
        #endregion

        public void UpdatePosition(Vector3 target)
        {
            // The body is placed first and clamped, so the side pieces are measured against its
            // final, on-screen rect.
            this.RectTransform.position = target;

            Rect root = UGUIRoot.Instance.RectTransform.GetWorldRect();
            Rect back = this.RectTransform.GetWorldRect();
            Vector2 offset = UGUITools.ConstrainRect(back.min, back.max, root.min, root.max);
            this.RectTransform.position -= (Vector3)offset;

            // The centre piece keeps the exact target position even when the body has been shifted
            // by the clamp.
            this._centerPartTransform.position = target;
            Rect back1 = this.RectTransform.GetWorldRect();
            Rect center = this._centerPartTransform.GetWorldRect();
            // Example: with the body spanning x 0..300 and the centre piece spanning 120..160,
            // left covers 0..120 and right covers 160..300.
            Rect left = new Rect(back1.x, center.y, center.x - back1.x, back1.height);
            Rect right = new Rect(center.xMax, center.y, back1.xMax - center.xMax, back1.height);
            Rect rectTemp = default(Rect);
            this._leftPartTransform.position = left.center;
            // World corners are converted into each piece's local space, so the sizes are in that
            // piece's own units. Abs keeps the sizes positive when the transform flips the axes.
            rectTemp.min = this._leftPartTransform.InverseTransformPoint(left.min);
            rectTemp.max = this._leftPartTransform.InverseTransformPoint(left.max);
            this._leftPartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Abs(rectTemp.width));
            this._leftPartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Abs(rectTemp.height));

            this._rightPartTransform.position = right.center;
            rectTemp.min = this._rightPartTransform.InverseTransformPoint(right.min);
            rectTemp.max = this._rightPartTransform.InverseTransformPoint(right.max);
            this._rightPartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Abs(rectTemp.width));
            this._rightPartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Abs(rectTemp.height));
        }
        #endregion
    }
}
