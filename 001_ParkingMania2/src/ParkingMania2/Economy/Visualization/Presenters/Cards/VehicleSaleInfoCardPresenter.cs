/*
 * Fills a vehicle card view from the card's vehicle. The upgradable base presenter shows progress
 * using the vehicle's Upgradable and lock state.
 */
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Presenters.Cards
{
	/// <summary>
	/// Vehicle card: the card's vehicle, its store parameters and card progress.
	/// </summary>
	public class VehicleSaleInfoCardPresenter : AbstractUpgradableCardPresenter<VehicleCard, IAbstractVehicleSaleInfoCardView>
	{
		public VehicleSaleInfoCardPresenter(IAbstractVehicleSaleInfoCardView view) : base(view)
		{
		}

		/// <summary>
		/// The base presenter reads upgrade progress and lock state from the vehicle, not from the
		/// card itself.
		/// </summary>
		protected override ICardUpgradable Upgradable
		{
			get { return _model.Vehicle.Upgradable; }
		}

		protected override bool IsTargetLocked
		{
			get { return _model.Vehicle.IsLocked; }
		}

		/// <summary>
		/// Vehicle fields are set before base.SetViewFields fills the shared card fields.
		/// </summary>
		protected override void SetViewFields(VehicleCard model)
		{
			_view.SetCarId(model.Vehicle.Id);
			_view.SetVehicleObject(model.Vehicle);
			_view.SetStoreVehicleParams(model.Vehicle.StoreVehicleParams);
			base.SetViewFields(model);
		}
	}
}
