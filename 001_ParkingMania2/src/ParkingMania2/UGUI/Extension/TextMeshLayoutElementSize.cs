using System;
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using TMPro;

namespace ParkingMania2.UGUI.Extension
{
    /// <summary>
    /// Sizes a TextMesh Pro text to at least one fixed cell per character and per line, or to the
    /// text's own preferred size if that is larger.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class TextMeshLayoutElementSize : UIBehaviour, ILayoutElement
    {
        [SerializeField]
        private Vector2 _cellSize;

        #region ILayoutElement

        [NonSerialized]
        private TextMeshProUGUI _layoutElement;
        protected TextMeshProUGUI LayoutElement
        {
            get
            {
                if (_layoutElement == null)
                {
                    _layoutElement = GetComponent<TextMeshProUGUI>();
                }

                return _layoutElement;
            }
        }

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
            // One above the text's own priority so these values win in layout groups.
            get { return LayoutElement.layoutPriority + 1; }
        }

        #endregion

        #region lifecycle

        protected override void OnEnable()
        {
            base.OnEnable();
            LayoutRebuilder.MarkLayoutForRebuild(LayoutElement.rectTransform);
        }

        protected override void OnDisable()
        {
            LayoutRebuilder.MarkLayoutForRebuild(LayoutElement.rectTransform);
            base.OnDisable();
        }

        #endregion

        #region LayoutElement

        public void CalculateLayoutInputHorizontal()
        {
            var textInfo = LayoutElement.GetTextInfo(LayoutElement.text);
            // Max over an empty sequence throws, so a text with no lines gets zero width.
            int width = textInfo.lineCount == 0 ? 0 : textInfo.lineInfo.Max(x=>x.characterCount);
            // The longest line sets the width: 12 characters with a 20-wide cell gives 240, unless
            // the text prefers more.
            float preferredWidth = (Mathf.Max((width * _cellSize.x), LayoutElement.preferredWidth));
            // Min equals preferred so layout groups never shrink the text below its cells.
            _minWidth = _preferredWidth = preferredWidth;
            _flexibleWidth = LayoutElement.flexibleWidth;
        }

        public void CalculateLayoutInputVertical()
        {
            var textInfo = LayoutElement.GetTextInfo(LayoutElement.text);
            int height = textInfo.lineCount;
            // 3 lines with a 30-high cell give 90, unless the text prefers more.
            float preferredHeight = (Mathf.Max((height * _cellSize.y), LayoutElement.preferredHeight));
            _minHeight = _preferredHeight = preferredHeight;
            _flexibleHeight = LayoutElement.flexibleHeight;
        }
        
        #endregion
    }
}
