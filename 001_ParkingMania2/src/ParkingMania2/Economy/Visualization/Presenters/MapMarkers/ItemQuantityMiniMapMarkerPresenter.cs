/*
 * Minimap version of the item marker. It adds the item type to the view and, unlike its base, lets
 * only non-garbage markers be clamped.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    public class ItemQuantityMiniMapMarkerPresenter : AbstractItemQuanityMapMarkerPresenter<IItemQuantityMiniMapMarkerView>, IItemQuantityMiniMapMarkerPresenter
    {
        public ItemQuantityMiniMapMarkerPresenter(IItemQuantityMiniMapMarkerView view) : base(view)
        {
        }

        protected override void SetViewFields(ItemQuantityWorldObject model)
        {
            base.SetViewFields(model);
            _view.SetItemType(model.ItemQuantity.ItemType);
        }

        /// <summary>
        /// Example: a Garbage item gives false; every other item type gives true.
        /// </summary>
        protected override bool GetCanBeClamped()
        {
            return _model.ItemQuantity.ItemType != ItemType.Garbage;
        }
    }
}
