/*
 * Keeps one toggle per page under _pagesRoot, adding toggles as PageCount grows and hiding the
 * extra ones when it shrinks. Only the toggle of the current page is turned on. A flag set during
 * UpdateToggles stops those code-made changes from being taken as user clicks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// One toggle per page. Turning a page's toggle on makes it the current page and raises
    /// CurrentPageChanged; setting CurrentPage from code only moves the toggles.
    /// </summary>
    public class Pagination : BaseWidget
    {
        #region Fields
        [SerializeField]
        private Toggle _pageTogglePrefab;
        [SerializeField]
        private Transform _pagesRoot;

        private readonly List<Toggle> _pageToggles = new List<Toggle>();
        private int _currentPage;
        private int _pageCount;
        private bool _isUpdatingToggles;
        #endregion

        public event Action<int> CurrentPageChanged;

        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                // A count of 0 gives the range 0..0, so CurrentPage is then 0.
                _currentPage = Mathf.Clamp(value, 0, Mathf.Max(0, _pageCount - 1));
                UpdateToggles();
            }
        }

        public int PageCount
        {
            get { return _pageCount; }
            set
            {
                // Toggles are only ever added, never destroyed: dropping from 5 pages to 3 hides
                // toggles 3 and 4, and a current page of 4 is clamped to 2.
                _pageCount = Mathf.Max(0, value);
                while (_pageToggles.Count < _pageCount)
                {
                    // The index is copied per iteration so each listener reports its own page.
                    int pageIndex = _pageToggles.Count;
                    Toggle toggle = Instantiate(_pageTogglePrefab);
                    toggle.transform.SetParent(_pagesRoot, false);
                    toggle.onValueChanged.AddListener(isOn => OnPageToggleValueChanged(pageIndex, isOn));
                    _pageToggles.Add(toggle);
                }

                // Keeps the current page inside the new range.
                CurrentPage = _currentPage;
            }
        }

        private void UpdateToggles()
        {
            _isUpdatingToggles = true;
            for (int i = 0; i < _pageToggles.Count; i++)
            {
                _pageToggles[i].gameObject.SetActive(i < _pageCount);
                _pageToggles[i].isOn = i == _currentPage;
            }
            _isUpdatingToggles = false;
        }

        private void OnPageToggleValueChanged(int pageIndex, bool isOn)
        {
            // Ignores changes made by UpdateToggles, toggles turning off and a click on the page
            // already current, so the event fires once per real change.
            if (_isUpdatingToggles || !isOn || pageIndex == _currentPage)
                return;

            _currentPage = pageIndex;
            UpdateToggles();

            if (CurrentPageChanged != null)
                CurrentPageChanged(pageIndex);
        }
    }
}
