/*
 * Debug window that lists campaign missions in titled groups, shown as pages of a snapping scroll
 * view with a pagination control kept in step. SetMissionViews reuses group widgets as a growing
 * pool, then sets the page count and aligns the current page with the snap target. While the
 * window is enabled, the scroll snap and the pagination listen to each other: a snap change sets
 * the page, and a page change focuses the matching content child.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.MissionLogic.Campaign.Presenter;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public class CampaignDebugWindowView : AbstractWindowView, ICampaignDebugWindowView
    {
        #region ICampaignDebugWindowView

        [SerializeField]
        private Transform _missionPacksRoot;

        [SerializeField]
        private ViewGroupWidget _viewGroupWidgetPrefab;

        [SerializeField]
        private ScrollSnap _scrollSnap;

        [SerializeField]
        private Pagination _pagination;

        #endregion

        #region Overrider

        protected override IEntityPresenter CreatePresenter()
        {
            return new CampaignDebugWindowPresenter(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Handlers are attached on enable and detached on disable, before base.OnDisable, so
            // re-enabling never stacks duplicate handlers.
            _scrollSnap.TargetChange += OnScrollSnapTargetChange;
            _pagination.CurrentPageChanged += OnPaginationCurrentPageChanged;
        }

        protected override void OnDisable()
        {
            _scrollSnap.TargetChange -= OnScrollSnapTargetChange;
            _pagination.CurrentPageChanged -= OnPaginationCurrentPageChanged;
            base.OnDisable();
        }

        #endregion

        public void SetMissionViews(Dictionary<string, IEnumerable<ICampaignMissionMenuView>> groups)
        {
            // The dictionary's enumeration order decides which group lands on which widget and
            // page; it is captured once here.
            var groupPairs = groups.ToArray();
            var groupCount = groupPairs.Length;
            var groupWigetCount = _missionPacksRoot.childCount;

            // The pool only grows. For example, 1 existing widget and 4 groups create 3 new
            // widgets, and the surplus from an earlier, larger call is hidden below instead of
            // destroyed.
            if (groupWigetCount < groupCount)
            {
                for (int i = 0; i < groupCount - groupWigetCount; i++)
                {
                    var groupWiget = Instantiate(_viewGroupWidgetPrefab);
                    UGUITools.AddChild(_missionPacksRoot, groupWiget.transform, false);
                }

                groupWigetCount = groupCount;
            }

            for (int i = 0; i < groupWigetCount; i++)
            {
                // Assumes every child of the root carries a ViewGroupWidget.
                var groupWidget = _missionPacksRoot.GetChild(i).GetComponent<ViewGroupWidget>();

                if (i < groupCount)
                {
                    var pair = groupPairs[i];
                    groupWidget.SetTitleText(pair.Key);
                    // The dictionary key becomes the group title, and each mission view is cast to
                    // IView for the widget.
                    groupWidget.SetViews(pair.Value.Cast<IView>());
                    groupWidget.gameObject.SetActive(true);
                }
                else
                {
                    groupWidget.gameObject.SetActive(false);
                }
            }

            // The page count follows the number of groups, not widgets, so hidden leftover widgets
            // get no page.
            _pagination.PageCount = groupPairs.Length;

            // When a target is already focused, its sibling index becomes the current page, which
            // keeps the indicator aligned after a refresh.
            if (_scrollSnap.Target != null)
            {
                _pagination.CurrentPage = _scrollSnap.Target.GetSiblingIndex();
            }
        }

        protected void OnScrollSnapTargetChange(Transform target, int index)
        {
            // The snap's index is taken directly as the page number, so pages map one to one onto
            // content children.
            _pagination.CurrentPage = index;
        }

        protected void OnPaginationCurrentPageChanged(int index)
        {
            // The page index is used as a child index of the scroll content, so it must be below
            // that child count; focusing uses the Lerp mode.
            _scrollSnap.FocusTarget(_scrollSnap.ScrollRect.content.GetChild(index), ScrollSnapFocusType.Lerp);
        }
    }
}
