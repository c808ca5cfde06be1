/*
 * Each frame, in the editor as well, places a text box at an arrow's attach point on the side the
 * attach point faces. It then pushes the box back inside the restriction rect or, when none is
 * assigned, inside the UI root.
 */
namespace ParkingMania2.UGUI.Widgets
{
    using UnityEngine;
    using UnityEngine.UI;

    using ParkingMania2.UGUI.Extension;


    [ExecuteInEditMode]
    public class FadeTutorialArrowWidget : BaseWidget
    {
        #region Non-public variables
        public RectTransform _restrictionRectTransform;
        public RectTransform _textRectTransform;
        public RectTransform _arrow;
        public RectTransform _arrowAttachPoint;
        #endregion

        #region Non-public methods

        #region MonoBehaviour
        private void Update()
        {
            if (this._textRectTransform == null || this._arrowAttachPoint == null || this._arrow == null)
                return;
            Vector2 pivot = Vector2.zero;
            // Subtracting the position leaves only the world direction of the attach point's local
            // up axis.
            Vector3 attachDirection = this._arrowAttachPoint.TransformPoint(Vector3.up) - this._arrowAttachPoint.position;
            // A component whose magnitude is above 0.5 snaps to exactly -1 or 1; smaller ones keep
            // their value.
            attachDirection.x = Mathf.Abs(attachDirection.x) > 0.5f ? Mathf.Sign(attachDirection.x) : attachDirection.x;
            attachDirection.y = Mathf.Abs(attachDirection.y) > 0.5f ? Mathf.Sign(attachDirection.y) : attachDirection.y;
            // Maps a direction of -1..1 to a pivot of 1..0. Up (y = 1) gives pivot.y 0, so the box
            // grows upward from the point, and x = 0 gives 0.5, so the box is centred.
            pivot.x = (attachDirection.x - 1) / -2;
            pivot.y = (attachDirection.y - 1) / -2;
            this._textRectTransform.pivot = pivot;
            this._textRectTransform.position = this._arrowAttachPoint.position;
            Rect root = (this._restrictionRectTransform == null)
                    ? UGUIRoot.Instance.RectTransform.GetWorldRect()
                    : this._restrictionRectTransform.GetWorldRect();
            Rect back = this._textRectTransform.GetWorldRect();
            // The offset is how far the box sticks out of the bounds, and subtracting it moves the
            // box back inside.
            Vector2 offset = UGUITools.ConstrainRect(back.min, back.max, root.min, root.max);
            this._textRectTransform.position -= (Vector3)offset;
        }
        #endregion

        #endregion
    }
}
