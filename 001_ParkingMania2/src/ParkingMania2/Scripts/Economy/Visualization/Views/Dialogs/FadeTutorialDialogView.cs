/*
 * Shows a dimmed tutorial one page at a time. SetText copies the pages and shows the first, and
 * NextPage, PreviousPage and the Android back button move through them by index. ShowPage keeps
 * that index inside the page range before filling the label and placing or hiding the arrow.
 * Clicks on the Next button are not acted on here but raised as NextButtonClicked for the
 * FadeTutorialDialogPresenter or any other listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs
{
    /// <summary>
    /// Dimmed screen with one tutorial page at a time: its text, filled with the page's
    /// parameters, and an arrow at the element the page points at (hidden for a page without
    /// one). Next is passed on as an event and the Android back button turns back a page.
    /// </summary>
    public class FadeTutorialDialogView : AbstractDialogView, IFadeTutorialDialogView
    {
        #region Fields

        [SerializeField]
        private LocalizedText _textLabel;

        [SerializeField]
        private RectTransform _arrow;

        [SerializeField]
        private SimpleButton _nextButton;

        /// <summary>
        /// Empty until SetText, so ShowPage then only sets index 0 and draws nothing.
        /// </summary>
        private FadeTutorialPage[] _pages = new FadeTutorialPage[0];

        private int _selectedPage;

        #endregion

        public event Action NextButtonClicked;

        protected override IEntityPresenter CreatePresenter()
        {
            return new FadeTutorialDialogPresenter(this);
        }

        #region IFadeTutorialDialogView

        public void SetText(IEnumerable<FadeTutorialPage> pages)
        {
            _pages = pages.ToArray();
            ShowPage(0);
        }

        public void NextPage()
        {
            // ShowPage clamps, so with 3 pages NextPage from index 2 stays on 2 and redraws it;
            // likewise PreviousPage from 0 stays on 0.
            ShowPage(_selectedPage + 1);
        }

        public void PreviousPage()
        {
            ShowPage(_selectedPage - 1);
        }

        public int GetSelectedPage()
        {
            return _selectedPage;
        }

        public int GetPageCount()
        {
            return _pages.Length;
        }

        public void OnAndroidBackButtonClick()
        {
            PreviousPage();
        }

        #endregion

        #region Unity event methods

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed only while enabled, so a disabled dialog raises no event and each enable
            // adds the handler just once.
            _nextButton.ButtonClicked += OnNextButtonClicked;
        }

        protected override void OnDisable()
        {
            _nextButton.ButtonClicked -= OnNextButtonClicked;
            base.OnDisable();
        }

        #endregion

        private void ShowPage(int pageIndex)
        {
            // With no pages the range is 0..Max(0, -1), that is 0..0, so the index is 0 before the
            // early return.
            _selectedPage = Mathf.Clamp(pageIndex, 0, Mathf.Max(0, _pages.Length - 1));
            if (_pages.Length == 0)
            {
                return;
            }

            FadeTutorialPage page = _pages[_selectedPage];
            // Clears the last page's parameters so they do not carry over to a page with none.
            _textLabel.RemoveAllParameters();
            if (page.TextParameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in page.TextParameters)
                {
                    _textLabel.AddParameter(parameter.Key, parameter.Value);
                }
            }
            _textLabel.SourceString = page.TextKey;
            // Parameters show only on localizing, which an unchanged key would skip.
            _textLabel.Localize();

            ITooltipTutorialTarget target = page.TooltipTutorialTarget;
            _arrow.gameObject.SetActive(target != null);
            if (target != null)
            {
                // Position is in world space while scale and rotation are local; the angle turns
                // the arrow about the z axis in degrees.
                _arrow.position = target.GetArrowPosition().ToVector3();
                _arrow.localScale = target.GetArrowScale().ToVector3();
                _arrow.localRotation = Quaternion.Euler(0f, 0f, target.GetArrowAngle());
            }
        }

        private void OnNextButtonClicked()
        {
            // Copying the delegate before the null check means an unsubscribe between check and
            // call cannot leave a null to invoke.
            var handler = NextButtonClicked;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
