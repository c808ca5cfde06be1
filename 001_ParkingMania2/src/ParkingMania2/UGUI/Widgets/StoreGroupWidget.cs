/*
 * A store group that reparents a set of purchase views under one root and then lays them out at
 * once. An empty set hides the whole group.
 */
namespace ParkingMania2.UGUI.Widgets
{
    using System.Collections.Generic;
    using System.Linq;

    using ParkingMania2.Economy.Core.Abstract;
    using ParkingMania2.Economy.Visualization.Views;
    using ParkingMania2.Economy.Visualization.Views.Store;
    using ParkingMania2.LocalizationSystem.Components;
    using ParkingMania2.UGUI.Extension;

    using UnityEngine;
    using UnityEngine.UI;

    #region Requirements
    #endregion


    public class StoreGroupWidget : BaseWidget
    {
        #region Non-public variables
        [SerializeField]
        protected LocalizedText _titleLabel;
        [SerializeField]
        protected Transform _gamePurchaseViewsRoot;
        #endregion

        #region Non-public methods

        public virtual void SetGamePurchaseStoreViews(IEnumerable<IAbstractGamePurchaseStoreView> views)
        {
            // The sequence is enumerated twice, once by Any and once for reparenting. Each item
            // must be an AbstractView, or Cast throws when the reparenting enumerates it.
            this.gameObject.SetActive(views.Any());
            this._gamePurchaseViewsRoot.AddChilds(
                    from x
                            in views.Cast<AbstractView>()
                    select x.transform,
                    false);
            // Forces the layout to rebuild now, so the new children are sized and positioned in
            // this same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(this._gamePurchaseViewsRoot as RectTransform);
        }
        #endregion
    }
}
