/*
 * A debug window that lays out groups of visual upgrade card views as pages in a scroll snap, with
 * a pagination control kept in sync in both directions. SetVisualCardViews reuses the child
 * widgets under the root. It instantiates more only when there are fewer children than groups, and
 * it hides surplus children. Scroll target changes set the current page, and page changes focus
 * the matching child of the scroll content. Both handlers are attached only while the object is
 * enabled.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Windows;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public class VisualCardsDebugWindowView : AbstractWindowView, IVisualCardsDebugWindowView
    {
        [SerializeField] private Transform _viewGroupWidgetsRoot;
        [SerializeField] private ViewGroupWidget _viewGroupWidgetPrefab;
        [SerializeField] private ScrollSnap _scrollSnap;
        [SerializeField] private Pagination _pagination;

        protected override IEntityPresenter CreatePresenter()
        {
            return new VisualCardsDebugWindowPresenter(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _scrollSnap.TargetChange += OnScrollSnapTargetChange;
            _pagination.CurrentPageChanged += OnPaginationCurrentPageChanged;
        }

        protected override void OnDisable()
        {
            _scrollSnap.TargetChange -= OnScrollSnapTargetChange;
            _pagination.CurrentPageChanged -= OnPaginationCurrentPageChanged;

            base.OnDisable();
        }

        public virtual void SetVisualCardViews(
            Dictionary<string, IEnumerable<IAbstractVisualUpgradeCardView>> groups)
        {
            // The groups are copied to an array so that each one can be indexed by its position.
            KeyValuePair<string, IEnumerable<IAbstractVisualUpgradeCardView>>[] viewGroupsArray =
                groups.ToArray();
            int viewGroupsCount = viewGroupsArray.Length;
            int existingViewChildCount = _viewGroupWidgetsRoot.childCount;

            if (existingViewChildCount < viewGroupsCount)
            {
                // With 2 existing children and 5 groups, this creates 3 widgets, and the loop
                // below then walks all 5.
                for (int i = 0; i < viewGroupsCount - existingViewChildCount; i++)
                {
                    ViewGroupWidget newViewGroup = Instantiate(_viewGroupWidgetPrefab);
                    _viewGroupWidgetsRoot.AddChild(newViewGroup.transform);
                }

                // When there are already at least as many children as groups, the count is left
                // alone. Extra children are then deactivated below: with 6 children and 4 groups,
                // children 4 and 5 are hidden.
                existingViewChildCount = viewGroupsCount;
            }

            for (int i = 0; i < existingViewChildCount; i++)
            {
                // Relies on every child of the root carrying a ViewGroupWidget.
                ViewGroupWidget viewGroup = _viewGroupWidgetsRoot
                    .GetChild(i).GetComponent<ViewGroupWidget>();

                if (i < viewGroupsCount)
                {
                    KeyValuePair<string, IEnumerable<IAbstractVisualUpgradeCardView>> viewGroupPair =
                        viewGroupsArray[i];

                    viewGroup.SetTitleText(viewGroupPair.Key);
                    viewGroup.SetViews(viewGroupPair.Value.Cast<IView>());

                    viewGroup.gameObject.SetActive(true);
                }
                else
                {
                    viewGroup.gameObject.SetActive(false);
                }
            }

            // The page count covers groups only, not the hidden surplus children.
            _pagination.PageCount = viewGroupsArray.Length;

            if (_scrollSnap.Target != null)
            {
                // Re-syncs the page to the scroll target's sibling index after the rebuild. With
                // no target yet, the current page is left as it was.
                _pagination.CurrentPage = _scrollSnap.Target.GetSiblingIndex();
            }
        }

        /// <summary>
        /// Only the index is used, and the target transform is ignored.
        /// </summary>
        protected void OnScrollSnapTargetChange(Transform target, int index)
        {
            _pagination.CurrentPage = index;
        }

        protected void OnPaginationCurrentPageChanged(int index)
        {
            // The page index is used directly as a child index of the scroll content, so pages and
            // content children must line up one to one.
            _scrollSnap.FocusTarget(_scrollSnap.ScrollRect.content.GetChild(index),
                ScrollSnapFocusType.Lerp);
        }
    }
}
