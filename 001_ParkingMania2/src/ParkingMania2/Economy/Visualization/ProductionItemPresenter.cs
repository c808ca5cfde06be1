/*
 * Adds production timing to the limited-quantity item presenter. The time to produce is drawn
 * along with the other fields, and it is updated on its own whenever the model raises
 * TimeToProduceChanged.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization
{
    public class ProductionItemPresenter<T, U> : LimitedItemQuantityPresenter<T, U>
        where T : ProductionItem
        where U : IProductionItemView
    {
        public ProductionItemPresenter(U view) : base(view)
        {
        }

        protected override void SetViewFields(T model)
        {
            base.SetViewFields(model);
            _view.SetProductionTimeToProduce(model.TimeToProduce);
        }

        protected override void SubscribeEvents(T model, U view)
        {
            base.SubscribeEvents(model, view);
            model.TimeToProduceChanged += OnTimeToProduceChanged;
        }

        /// <summary>
        /// Removes the handler before the base unsubscribes, the reverse of SubscribeEvents.
        /// </summary>
        protected override void UnsubscribeEvents(T model, U view)
        {
            model.TimeToProduceChanged -= OnTimeToProduceChanged;
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// Uses the value carried by the event rather than reading the model again.
        /// </summary>
        private void OnTimeToProduceChanged(float timeToProduce)
        {
            SetViewField(() => { _view.SetProductionTimeToProduce(timeToProduce); });
        }
    }
}
