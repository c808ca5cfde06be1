using System;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Extension
{
    /// <summary>
    /// ILayoutElement that takes into account local scale
    /// </summary>
    [ExecuteInEditMode]
    public class ScaleRectLayoutElement : UIBehaviour, ILayoutElement
    {
        #region protected members

        [NonSerialized]
        private ILayoutElement _layoutElement;
        /// <summary>
        /// Looked up on first use as well as in Awake, so a layout pass that runs earlier still
        /// finds the element.
        /// </summary>
        protected ILayoutElement LayoutElement
        {
            get
            {
                if (_layoutElement == null)
                {
                    _layoutElement = FindLayoutElement();
                }

                return _layoutElement;
            }
        }

        private ILayoutElement FindLayoutElement()
        {
            foreach (ILayoutElement element in GetComponents<ILayoutElement>())
            {
                if (!ReferenceEquals(element, this))
                {
                    return element;
                }
            }

            return null;
        }

        private RectTransform _rectTransform;

        private Vector3 _cachedScale;

        #endregion

        #region ILayoutElement

        private float _minWidth;
        public float minWidth {
            get { return _minWidth; }
        }

        private float _preferredWidth;
        public float preferredWidth {
            get { return _preferredWidth; }
        }

        private float _flexibleWidth;
        public float flexibleWidth {
            get { return _flexibleWidth; }
        }

        private float _minHeight;
        public float minHeight {
            get { return _minHeight; }
        }

        private float _preferredHeight;
        public float preferredHeight {
            get { return _preferredHeight; }
        }

        private float _flexibleHeight;
        public float flexibleHeight {
            get { return _flexibleHeight; }
        }

        public int layoutPriority {
            // One above the element it reads from, so layout groups take these scaled sizes
            // instead of the unscaled ones.
            get { return LayoutElement == null ? 0 : LayoutElement.layoutPriority + 1; }
        }

        #endregion

        #region lifecycle

        protected override void Awake()
        {
            base.Awake();

            _rectTransform = GetComponent<RectTransform>();
            _layoutElement = FindLayoutElement();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Marked on both enable and disable so the parent layout picks up or drops the scaled
            // sizes.
            LayoutRebuilder.MarkLayoutForRebuild(_rectTransform);
        }

        protected override void OnDisable()
        {
            LayoutRebuilder.MarkLayoutForRebuild(_rectTransform);
            base.OnDisable();
        }

        protected virtual void Update()
        {
            // A scale change alone does not rebuild layout, so it is polled every frame and marks
            // the layout dirty once per change.
            if (_rectTransform.localScale != _cachedScale)
            {
                LayoutRebuilder.MarkLayoutForRebuild(_rectTransform);
                _cachedScale = _rectTransform.localScale;
            }
        }

        #endregion

        #region scale 

        public void CalculateLayoutInputHorizontal()
        {
            // Reset first so that with no element to read from, all sizes report zero.
            _minWidth = _preferredWidth = _flexibleWidth = 0;

            if (LayoutElement != null)
            {
                // Abs keeps mirrored elements positive; preferred 100 at scale -0.5 reports 50.
                float scale = Mathf.Abs(_rectTransform.localScale.x);

                _minWidth = LayoutElement.minWidth * scale;
                _preferredWidth = LayoutElement.preferredWidth * scale;
                _flexibleWidth = LayoutElement.flexibleWidth * scale;
            }
        }

        public void CalculateLayoutInputVertical()
        {
            _minHeight = _preferredHeight = _flexibleHeight = 0;

            if (LayoutElement != null)
            {
                float scale = Mathf.Abs(_rectTransform.localScale.y);
                _minHeight = LayoutElement.minHeight * scale;
                _preferredHeight = LayoutElement.preferredHeight * scale;
                _flexibleHeight = LayoutElement.flexibleHeight * scale;
            }
        }

        #endregion
    }
}
