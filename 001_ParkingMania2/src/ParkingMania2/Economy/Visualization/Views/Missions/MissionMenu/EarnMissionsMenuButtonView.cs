using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Widgets;
using TMPro;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu
{
	/// <summary>
	/// Earn button that ends the pack's missions: the next vehicle to buy with its health points
	/// and luxury bonus, the money still to earn for it, and its job, purchase and lock states.
	/// </summary>
	public class EarnMissionsMenuButtonView : AbstractMissionsMenuButtonView, IEarnMissionsMenuButtonView
	{
		[SerializeField] private LocalizedText _nextVehicleNameText;
		[SerializeField] private QuantityParameterWidget _nextVehicleHealthPointsWidget;
		[SerializeField] private QuantityParameterWidget _nextVehicleBonusForLuxuryWidget;
		[SerializeField] private TextMeshProUGUI _requiredMoneyLabel;

		protected override IEntityPresenter CreatePresenter()
		{
			return new EarnMissionsMenuButtonPresenter(this);
		}

		public void SetViewState(EarnMissionsMenuButtonViewState state)
		{
			AnimatorStateSaver.SetBool("IsJob", state == EarnMissionsMenuButtonViewState.Job);
			AnimatorStateSaver.SetBool("IsWaitPurchase", state == EarnMissionsMenuButtonViewState.WaitPurchase);
		}

		public void SetIsLokced(bool isLocked)
		{
			AnimatorStateSaver.SetBool("IsLocked", isLocked);
		}

		public void SetNextVehicleId(string carId)
		{
			_nextVehicleNameText.SourceString = GarageKeyBuilder.BuildVehicleNameKey(carId);
		}

		public void SetNextVehicleHealthPoints(long healthPoints, bool immediate)
		{
			SetQuantity(_nextVehicleHealthPointsWidget, healthPoints, immediate);
		}

		public void SetNextVehicleBonusForLuxury(long bonusForLuxury, bool immediate)
		{
			SetQuantity(_nextVehicleBonusForLuxuryWidget, bonusForLuxury, immediate);
		}

		/// <summary>
		/// A shortfall of items shows the amount still missing, e.g. 300 when 700 of 1000 are held.
		/// </summary>
		public void SetCanBuyNextVehicleCommandData(ICommandData commandData)
		{
			AnimatorStateSaver.SetBool("CanBuyNextVehicle", commandData.IsOk());
			var itemQuantityCommandData = commandData as ItemQuantityCommandData;
			_requiredMoneyLabel.gameObject.SetActive(itemQuantityCommandData != null);
			if (itemQuantityCommandData != null)
			{
				_requiredMoneyLabel.text = itemQuantityCommandData.Delta.ToString();
			}
		}

		private static void SetQuantity(QuantityParameterWidget widget, long quantity, bool immediate)
		{
			if (immediate)
			{
				widget.SetContent(quantity, quantity);
			}
			else
			{
				widget.SetContent(quantity);
			}
		}
	}
}
