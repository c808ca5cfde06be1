/*
 * A debug control for adding items to, or removing them from, the player's inventory for one item
 * type. Pressing add or remove starts an amount of 1. While the button is held, each press
 * callback adds to the amount, and the added step grows with how long the button has been held.
 * The label shows the current count with the signed pending amount applied, never below zero.
 * Releasing the button applies the amount to the inventory and resets the press state, and
 * disabling the widget drops any pending amount.
 */
namespace ParkingMania2.UGUI.Widgets.SettingsMenu
{
    using System.Globalization;

    using TMPro;
    using UnityEngine;

    using ParkingMania2.Economy;
    using ParkingMania2.Economy.Items;
    using ParkingMania2.LocalizationSystem;
    using ParkingMania2.LocalizationSystem.Components;
    using ParkingMania2.UGUI.Extension;

    #region Requirements
    #endregion


    public class ItemQuantityDebugWidget : BaseWidget
    {
        #region Non-public variables
        [SerializeField]
        private ItemType _itemType;
        [SerializeField]
        private LocalizedText _itemQuantityNameLabel;
        [SerializeField]
        private TextMeshProUGUI _quantityLabel;
        [SerializeField]
        private SimpleButton _removeItemButton;
        [SerializeField]
        private SimpleButton _addItemButton;
        private long _delta;
        private int _sign;
        private float _buttonDownTime;
        #endregion


        #region Properties
        /// <summary>
        /// Returns 0 while no press is active; releasing sets the down time to negative infinity,
        /// which this check catches.
        /// </summary>
        protected float PressedTime
        {
            get
            {
                return float.IsNaN(this._buttonDownTime) == true || float.IsInfinity(this._buttonDownTime) == true
                        ? 0f
                        : Time.realtimeSinceStartup - this._buttonDownTime;
            }
        }
        /// <summary>
        /// Setting the amount refreshes the preview label only when the value actually changes.
        /// </summary>
        protected long Delta
        {
            get
            {
                return this._delta;
            }
            set
            {
                if (object.Equals(this._delta, value) == false)
                {
                    this._delta = value;
                    this.UpdateQuantityLabel();
                }
            }
        }
        #endregion

        #region Non-public methods

        #region MonoBehaviour
        protected override void Start()
        {
            base.Start();
            this.UpdateItemNameLabel();
        }
        protected override void OnEnable()
        {
            base.OnEnable();

            this._removeItemButton.ButtonDowned += this.OnRemoveItemButtonDown;
            this._removeItemButton.ButtonPressed += this.OnItemButtonPress;
            this._removeItemButton.ButtonUped += this.OnItemButtonUp;

            this._addItemButton.ButtonDowned += this.OnAddItemButtonDown;
            this._addItemButton.ButtonPressed += this.OnItemButtonPress;
            this._addItemButton.ButtonUped += this.OnItemButtonUp;

            this.UpdateQuantityLabel();
        }
        protected override void OnDisable()
        {
            this._removeItemButton.ButtonDowned -= this.OnRemoveItemButtonDown;
            this._removeItemButton.ButtonPressed -= this.OnItemButtonPress;
            this._removeItemButton.ButtonUped -= this.OnItemButtonUp;

            this._addItemButton.ButtonDowned -= this.OnAddItemButtonDown;
            this._addItemButton.ButtonPressed -= this.OnItemButtonPress;
            this._addItemButton.ButtonUped -= this.OnItemButtonUp;

            // Resets through the fields, which skips the label refresh, and discards any amount
            // not yet applied.
            this._delta = 0;
            this._sign = 0;
            this._buttonDownTime = Time.realtimeSinceStartup;
            base.OnDisable();
        }
        #endregion

        #region Update label
        private void UpdateItemNameLabel()
        {
            if (this._itemQuantityNameLabel == null || this.isActiveAndEnabled == false)
                return;

            // Outside play mode no localization runs, so the raw enum name is shown instead.
            if (Application.isPlaying == true)
            {
                this._itemQuantityNameLabel.SourceString = PlayerKeyBuilder.BuildItemNameKey(this._itemType);
            }
            else
            {
                this._itemQuantityNameLabel.TextComponent.text = this._itemType.ToString();
            }
        }
        private void UpdateQuantityLabel()
        {
            if (this._quantityLabel == null || this.isActiveAndEnabled == false)
                return;

            if (Application.isPlaying == true)
            {
                long inventoryQuantity = PlayerManager.Instance.Player.Inventory.CountOf(this._itemType);
                // Example: with 10 in stock, a remove press and an amount of 15 give 10 - 15 = -5,
                // and the label shows 0.
                long tempQuantity = inventoryQuantity + this._sign * this.Delta;
                this._quantityLabel.text = Mathf.Max(tempQuantity, 0).ToString(CultureInfo.InvariantCulture);
            }
        }
        #endregion

        #region Handlers
        private void OnItemButtonUp()
        {
            // Removal is capped at the current count, so the amount subtracted is never more than
            // what the inventory reports.
            if (this._sign < 0)
            {
                long inventoryQuantity = PlayerManager.Instance.Player.Inventory.CountOf(this._itemType);
                this.Delta = (int)Mathf.Min(inventoryQuantity, this.Delta);
            }
            PlayerManager.Instance.Player.Inventory.Add(this._itemType, this._sign * this.Delta);
            // Negative infinity makes PressedTime return 0 until the next press.
            this._buttonDownTime = float.NegativeInfinity;
            this._delta = 0;
            this._sign = 0;
        }
        private void OnItemButtonPress()
        {
            // Adds (2t)^3, truncated, where t is the number of seconds held. At t = 0.4 this adds
            // 0, at 0.5 it adds 1, at 1 it adds 8 and at 2 it adds 64, so long holds speed up
            // quickly.
            Delta += (long)(Mathf.Pow(this.PressedTime * 2, 3));
        }
        private void OnRemoveItemButtonDown()
        {
            _buttonDownTime = Time.realtimeSinceStartup;
            _sign = -1;
            // The amount was last reset to 0 through the field, so setting 1 counts as a change
            // and refreshes the label with the new sign.
            Delta = 1;
        }
        private void OnAddItemButtonDown()
        {
            _buttonDownTime = Time.realtimeSinceStartup;
            _sign = 1;
            Delta = 1;
        }
        #endregion

        #endregion
    }
}
