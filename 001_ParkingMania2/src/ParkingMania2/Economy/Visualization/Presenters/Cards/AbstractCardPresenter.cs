using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Presenters.Cards
{
	/// <summary>
	/// Base of the card presenters: the card view shows how many copies the card holds. The
	/// card's selection is taken by the store, suitcase or dialog presenter that holds the view.
	/// </summary>
	public abstract class AbstractCardPresenter<TModel, TView> : AbstractPresenter<TModel, TView>
		where TModel : ICard
		where TView : IAbstractCardView
	{
		protected AbstractCardPresenter(TView view) : base(view)
		{
		}

		protected override void UpdateViewCache(TModel model)
		{
		}

		protected override void SetViewFields(TModel model)
		{
			_view.SetCardCount(model.Count);
		}
	}
}
