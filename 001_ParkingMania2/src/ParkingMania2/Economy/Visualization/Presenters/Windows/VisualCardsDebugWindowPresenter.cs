/*
 * Debug window presenter that turns every upgrade, in every upgrade category of each vehicle in
 * the garage's sale infos, into a VisualUpgradeCard. It registers and initializes those cards and
 * hands their views to the window, grouped by car id. Uninitialize reverses this: it destroys the
 * views, then uninitializes and unregisters the cards, then clears both collections.
 */
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Windows;
using System.Collections.Generic;
using System.Linq;

namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    public class VisualCardsDebugWindowPresenter
        : AbstractWindowPresenter<IVisualCardsDebugWindowView>
        , IVisualCardsDebugWindowPresenter
    {
        /// <summary>
        /// The card models and their views exist only between Initialize and Uninitialize and are
        /// null otherwise.
        /// </summary>
        private List<VisualUpgradeCard> _visualUpgradeCardModels;
        private Dictionary<string, IEnumerable<IAbstractVisualUpgradeCardView>> _visualUpgradeCardViews;


        public VisualCardsDebugWindowPresenter(IVisualCardsDebugWindowView view)
            : base(view)
        {
        }


        protected override void Initialize(Player model, IVisualCardsDebugWindowView view)
        {
            base.Initialize(model, view);

            _visualUpgradeCardModels = model.Garage.VehiclesSaleInfos
                .SelectMany(x => x.UpgrageCategories.SelectMany(cat => cat.Upgrades).Select(y => new VisualUpgradeCard(y)))
                .ToList();


            // Each card is registered in the shared entity container before Initialize, and
            // Uninitialize undoes the two steps in reverse order.
            foreach (VisualUpgradeCard card in _visualUpgradeCardModels)
            {
                card.Register(EntityContainer.Instance);
                card.Initialize();
            }

            // Grouping by Upgrade.CarId gives one dictionary entry per car; for example, four
            // upgrades across two cars give two keys, each holding the views for that car's cards.
            _visualUpgradeCardViews = _visualUpgradeCardModels.GroupBy(x => x.Upgrade.CarId).ToDictionary(x => x.Key,
                y => ViewFactory.GetOrCreateViews<VisualUpgradeCard, IAbstractVisualUpgradeCardView>(y.ToList()).AsEnumerable());
        }

        protected override void Uninitialize(Player model, IVisualCardsDebugWindowView view)
        {
            foreach (KeyValuePair<string, IEnumerable<IAbstractVisualUpgradeCardView>> pair in _visualUpgradeCardViews)
            {
                foreach (IAbstractVisualUpgradeCardView cardView in pair.Value)
                {
                    // Null entries in a view list are skipped rather than destroyed.
                    if (cardView != null)
                    {
                        cardView.DestroyView(true);
                    }
                }
            }

            _visualUpgradeCardViews.Clear();
            _visualUpgradeCardViews = null;

            // Cards are torn down only after all their views have been destroyed.
            foreach (VisualUpgradeCard card in _visualUpgradeCardModels)
            {
                card.Uninitialize();
                card.Unregister(EntityContainer.Instance);
            }

            _visualUpgradeCardModels.Clear();
            _visualUpgradeCardModels = null;

            base.Uninitialize(model, view);
        }

        protected override void SetViewFields(Player model)
        {
            base.SetViewFields(model);

            _view.SetVisualCardViews(_visualUpgradeCardViews);
        }
    }
}
