using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Confirms buying a card; the dialog shows the card being bought.
    /// </summary>
    public class CardPurchaseDialogPresenter : AbstractConfirmPurchaseDialogPresenter<CardPurchase, ICardPurchaseDialogView>
    {
        protected ViewCache<IEntity, IAbstractCardView> _cardView;

        public CardPurchaseDialogPresenter(ICardPurchaseDialogView view) : base(view) { }

        protected override void Initialize(CardPurchase model, ICardPurchaseDialogView view)
        {
            base.Initialize(model, view);
            _cardView = new ViewCache<IEntity, IAbstractCardView>(() => _model.Card, ViewFactory.GetOrCreateView<IEntity, IAbstractCardView>);
        }

        protected override void Uninitialize(CardPurchase model, ICardPurchaseDialogView view)
        {
            _cardView.DestroyView();
            _cardView = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(CardPurchase model)
        {
            base.UpdateViewCache(model);
            _cardView.UpdateViewCache();
        }

        protected override void SetViewFields(CardPurchase model)
        {
            base.SetViewFields(model);
            _view.SetCardView(_cardView.View);
        }
    }
}
