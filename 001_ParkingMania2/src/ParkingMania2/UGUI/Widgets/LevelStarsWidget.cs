using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// A row of one star per level up to the maximum; stars up to the current level are filled.
    /// A pending upgrade is shown through the animator's "IsWaitUpgrade" bool.
    /// </summary>
    public class LevelStarsWidget : BaseWidget
    {
        #region Fields
        [SerializeField]
        private Transform _starsRoot;
        [SerializeField]
        private Image _starPrefab;
        [SerializeField]
        private Sprite _filledStarSprite;
        [SerializeField]
        private Sprite _emptyStarSprite;

        private int _currentLevel;
        private int _maxLevel;
        #endregion

        public void SetCurrentLevel(int level)
        {
            _currentLevel = level;
            UpdateStars();
        }

        public void SetMaxLevel(int level)
        {
            _maxLevel = level;
            UpdateStars();
        }

        public void SetIsWaitUpgrade(bool isWaitUpgrade)
        {
            if (AnimatorStateSaver != null)
            {
                AnimatorStateSaver.SetBool("IsWaitUpgrade", isWaitUpgrade);
            }
        }

        private void UpdateStars()
        {
            // Missing stars are created; surplus ones are hidden.
            for (int i = _starsRoot.childCount; i < _maxLevel; i++)
            {
                Image star = Instantiate(_starPrefab);
                star.transform.SetParent(_starsRoot, false);
            }

            for (int i = 0; i < _starsRoot.childCount; i++)
            {
                Transform child = _starsRoot.GetChild(i);
                child.gameObject.SetActive(i < _maxLevel);

                Image star = child.GetComponent<Image>();
                if (star != null)
                {
                    star.sprite = i < _currentLevel ? _filledStarSprite : _emptyStarSprite;
                }
            }
        }
    }
}
