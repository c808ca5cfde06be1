using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Presenter for the rate-the-game dialog. Rating opens the game's store page and asking for
    /// improvements opens the support conversation; after either the player is not asked again.
    /// Closing only dismisses the dialog, so the rate-me rules may show it later.
    /// </summary>
    public class RateGameDialogPresenter : AbstractConfirmDialogPresenter<Player, IRateGameDialogView>
    {
        public RateGameDialogPresenter(IRateGameDialogView view) : base(view) { }


        protected override void SubscribeEvents(Player model, IRateGameDialogView view)
        {
            base.SubscribeEvents(model, view);
            view.NeedImprovementsButtonClicked += OnNeedImprovementsButtonClicked;
        }


        protected override void UnsubscribeEvents(Player model, IRateGameDialogView view)
        {
            view.NeedImprovementsButtonClicked -= OnNeedImprovementsButtonClicked;
            base.UnsubscribeEvents(model, view);
        }


        protected override void CloseButtonClicked()
        {
        }


        protected override void ConfirmButtonClicked()
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
            _model.PlayerDataInfo.RateGameDialogIgnore();
        }


        protected virtual void OnNeedImprovementsButtonClicked()
        {
            HelpshiftManager.Instance.ShowConversationClick(null);
            _model.PlayerDataInfo.RateGameDialogIgnore();
            CloseDialog();
        }
    }
}
