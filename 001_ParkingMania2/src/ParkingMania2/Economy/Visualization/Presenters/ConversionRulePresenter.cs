/*
 * Binds a ConversionRule to a view showing two lists of item-quantity views, the items consumed
 * and the items produced. Both lists are fetched or created through ViewFactory once in
 * Initialize, handed to the view in SetViewFields and destroyed in Uninitialize. No rule events
 * are subscribed, so the lists stay as built until the presenter is initialized again.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Visualization.Presenters
{
	public class ConversionRulePresenter: AbstractPresenter<ConversionRule, IConversionRuleView>, IConversionRulePresenter
	{
		protected List<IItemQuantityView> _itemForConversionViews;
		protected List<IItemQuantityView> _resultItemViews;

		public ConversionRulePresenter(IConversionRuleView view):
			base(view)
		{
		}

		protected override void Initialize(ConversionRule model, IConversionRuleView view)
		{
			base.Initialize(model, view);
			_itemForConversionViews = GetOrCreateItemForConversionViews(_model.ItemsForConversion);
			_resultItemViews = GetOrCreateResultItemViews(_model.ResultItems);
		}

		protected override void Uninitialize(ConversionRule model, IConversionRuleView view)
		{
			// Each child view is destroyed, then the list is set to null, so SetViewFields after
			// Uninitialize would pass null to the view.
			foreach (IItemQuantityView view1 in _itemForConversionViews)
			{
				view1.DestroyView(false);
			}
			_itemForConversionViews = null;

			foreach (IItemQuantityView resultItemView in _resultItemViews)
			{
				resultItemView.DestroyView(false);
			}
			_resultItemViews = null;

			base.Uninitialize(model, view);
		}

		protected override void UpdateViewCache(ConversionRule model)
		{
		}

		protected override void SetViewFields(ConversionRule rule)
		{
			// Passes the lists built in Initialize as they are; nothing is rebuilt here.
			_view.SetItemsForCoversion(_itemForConversionViews);
			_view.SetResultItems(_resultItemViews);
		}

		protected virtual List<IItemQuantityView> GetOrCreateItemForConversionViews(IEnumerable<ItemQuantity> items)
		{
			// Each ItemQuantity is passed to ViewFactory as its IEntity model; ToList forces the
			// lazy Select so the views are fetched or created once here rather than on each
			// enumeration.
			return items.Select(ViewFactory.GetOrCreateView<IEntity, IItemQuantityView>).ToList();
		}

		protected virtual List<IItemQuantityView> GetOrCreateResultItemViews(IEnumerable<ItemQuantity> items)
		{
			return items.Select(ViewFactory.GetOrCreateView<IEntity, IItemQuantityView>).ToList();
		}
	}
}
