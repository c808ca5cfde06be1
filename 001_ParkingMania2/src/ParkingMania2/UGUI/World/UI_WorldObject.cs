/*
 * Base for world-anchored UI. It moves a canvas under the HUD window on Show and scales its child
 * up with DOTween. Each LateUpdate it keeps the child at the screen projection of this transform
 * plus an offset. Hide scales the child down, and when the tween completes the canvas returns to
 * its original parent and the child is deactivated. _isFinishing marks that hide tween in progress
 * and ties IsVisible, Show and Hide together.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.World
{
    public class UI_WorldObject : MonoBehaviour
    {
        public Canvas Canvas;
        public RectTransform CanvasChild;

        protected Vector3 _offset;
        protected Tweener _tween;
        protected Tweener _tweenBack;
        /// <summary>
        /// The parent the canvas is restored to after hiding. It falls back to this transform when
        /// the canvas has no parent.
        /// </summary>
        protected Transform _prevCanvasParent;

        private bool _isFinishing;

        virtual public float Delay { get { return 0f; } }

        virtual public bool IsVisible
        {
            get
            {
                // Reads false while a hide tween is running, so Show can restart during a fade-out
                // and Hide is not run twice.
                return CanvasChild != null && CanvasChild.gameObject.activeSelf && _isFinishing == false;
            }
            set
            {
                if (_isFinishing)
                {
                    // Completing the hide tween runs OnTweenFinish, which restores the canvas
                    // parent before the new value is applied.
                    _tweenBack.Kill(true);
                    _isFinishing = false;
                }
                CanvasChild.gameObject.SetActive(value);
            }
        }

        protected virtual void Awake()
        {
            _prevCanvasParent = Canvas.transform.parent ?? transform;
            IsVisible = false;
        }
        virtual protected void OnDestroy()
        {
            // The canvas may sit under the HUD window, so the child is destroyed explicitly here.
            if (CanvasChild != null && CanvasChild.transform != _prevCanvasParent)
            {
                Destroy(CanvasChild.gameObject);
            }
        }

        virtual protected float GetActualSize()
        {
            return CanvasChild.rect.size.x;
        }

        virtual public void Show(Vector3 offset)
        {
            if (IsVisible)
            {
                return;
            }

            // Kills the fade-out without completing it, so the canvas is not sent back to its old
            // parent.
            if (_isFinishing)
            {
                _isFinishing = false;
                _tweenBack.Kill();
            }

            var root = UGUIRoot.Instance.HUDGameWindow.transform;
            if (root != null)
            {
                Canvas.transform.SetParent(root);
            }

            IsVisible = true;
            _offset = offset;

            // The size is kept between 20 and 100 and applied to both axes, so the child stays
            // square. The resize is skipped when the size has changed by 0.01 or less.
            var sizeX = Mathf.Clamp(GetActualSize(), 20f, 100f);

            if (System.Math.Abs(sizeX - CanvasChild.rect.size.x) > 0.01f)
            {
                CanvasChild.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sizeX);
                CanvasChild.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sizeX);
            }
            UpdateScreenPosition();

            CanvasChild.localScale = Vector3.zero;
            // Starts from zero scale and grows over 0.25 s after Delay. SetUpdate(true) lets it
            // run while Time.timeScale is 0.
            _tween = CanvasChild.DOScale(Vector3.one, 0.25f).SetDelay(this.Delay).SetUpdate(true).SetAutoKill(true);
        }

        virtual public void Hide()
        {
            if (!IsVisible)
            {
                return;
            }
            _isFinishing = true;
            _tweenBack = CanvasChild
                .DOScale(Vector3.zero, 0.25f)
                .SetUpdate(true)
                .SetAutoKill(true)
                .OnComplete(OnTweenFinish);
        }

        virtual protected void OnTweenFinish()
        {
            // Skipped if a Show cancelled the hide in the meantime.
            if (_isFinishing)
            {
                Canvas.transform.SetParent(_prevCanvasParent);
                _isFinishing = false;
                IsVisible = false;
            }
        }

        /// <summary>
        /// Runs in LateUpdate so the position uses the camera and object state after Update has
        /// moved them.
        /// </summary>
        virtual protected void LateUpdate()
        {
            if (Canvas != null && IsVisible)
            {
                UpdateScreenPosition();
            }
        }

        virtual protected void UpdateScreenPosition()
        {
            // The canvas transform is reset each time, so a rotated or scaled parent does not
            // distort it.
            Canvas.transform.rotation = Quaternion.identity;
            Canvas.transform.localScale = Vector3.one;

            CanvasChild.position = CameraMovement.Instance.Camera.WorldToScreenPoint(transform.position + _offset);
        }
    }
}
