/*
 * Drives the daily award dialog for an ItemsAward. Only the type and quantity of the award's first
 * item are shown. Clicking apply grants the award, removes it from the player's awards and sends a
 * close event for this dialog's type.
 */
using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Daily award dialog for the player's daily items award (one item type). Taking it applies
    /// the award, removes it from the player's awards and closes the dialog.
    /// </summary>
    public class DailyAwardDialogPresenter : AbstractPresenter<ItemsAward, IDailyAwardDialogView>
    {
        public DailyAwardDialogPresenter(IDailyAwardDialogView view) : base(view)
        {
        }

        protected override void UpdateViewCache(ItemsAward model)
        {
        }

        protected override void SetViewFields(ItemsAward model)
        {
            // First() throws on an award with no items, so the model must hold at least one entry.
            // Any entries after the first are not shown.
            _view.SetItemType(model.Items.First().ItemType);
            _view.SetQuantity(model.Items.First().Quantity);
        }

        protected override void SubscribeEvents(ItemsAward model, IDailyAwardDialogView view)
        {
            base.SubscribeEvents(model, view);
            view.ApplyButtonClicked += OnApplyButtonClicked;
        }

        protected override void UnsubscribeEvents(ItemsAward model, IDailyAwardDialogView view)
        {
            view.ApplyButtonClicked -= OnApplyButtonClicked;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnApplyButtonClicked()
        {
            // Applies the award first, then removes it from the player, then closes the dialog.
            // Each click repeats all three steps on the same model.
            _model.ApplyAward();
            PlayerManager.Instance.Player.RemoveAward(_model);
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
        }
    }
}
