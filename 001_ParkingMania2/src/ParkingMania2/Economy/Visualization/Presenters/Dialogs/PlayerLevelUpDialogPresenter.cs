using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// The level-up dialog raises the player's level as it opens, which adds the level's award
    /// from the config; confirming or closing closes it.
    /// </summary>
    public class PlayerLevelUpDialogPresenter : AbstractConfirmDialogPresenter<Player, IAbstractConfirmDialogView>
    {
        public PlayerLevelUpDialogPresenter(IAbstractConfirmDialogView view) : base(view) { }

        protected override void Initialize(Player model, IAbstractConfirmDialogView view)
        {
            base.Initialize(model, view);
            model.UpdateLevel();
        }

        protected override void ConfirmButtonClicked()
        {
        }

        protected override void CloseButtonClicked()
        {
        }
    }
}
