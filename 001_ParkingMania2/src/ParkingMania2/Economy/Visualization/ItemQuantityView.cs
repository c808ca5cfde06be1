/*
 * Shows an item's quantity as a label prefixed with "x". It creates an ItemQuantityPresenter bound
 * to this view, and that presenter passes quantities in through SetQuantity.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.Commands;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization
{
    public class ItemQuantityView : ItemView, Views.IItemQuantityView
    {
        [SerializeField]
        protected TextMeshProUGUI _quantityLabel;
        
        protected override IEntityPresenter CreatePresenter()
        {
            return new ItemQuantityPresenter<ItemQuantity, Views.IItemQuantityView>(this);
        }
        
        /// <summary>
        /// The label is optional, and the call does nothing when it is not assigned. For example, a
        /// quantity of 5 becomes "x5".
        /// </summary>
        public virtual void SetQuantity(long quantity)
        {
            if (_quantityLabel != null)
            {
                _quantityLabel.text = string.Format("x{0}", quantity);
            }
        }
    }
}
