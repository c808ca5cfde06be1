/*
 * Top panel showing a vehicle's localized name, its health, and its luxury money bonus as a
 * percentage, plus a level bar view attached as a child. The presenter pushes values through the
 * setters. The immediate flag decides whether a widget gets the value once or as both of its
 * SetContent arguments. The level bar's tooltip target is found among the root's children, so it
 * exists only after a level bar view has been attached.
 */
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
	public class VehicleSaleInfoTopPanelView : AbstractAnimatorView, IVehicleSaleInfoTopPanelView
	{
		[SerializeField] private LocalizedText _vehicleNameText;
		[SerializeField] private QuantityParameterWidget _healthParameterWidget;
		[SerializeField] private QuantityParameterWidget _moneyBonusParameterWidget;
		[SerializeField] private Transform _vehicleSaleInfoLevelBarViewRoot;

		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleSaleInfoTopPanelPresenter (this);
		}

		/// <summary>
		/// This always disables the panel, whatever andDisable is.
		/// </summary>
		public override void DestroyView(bool andDisable = false)
		{
			base.DestroyView (true);
		}

		protected override void Awake ()
		{
			// The formatter is installed in Awake, before base.Awake, and appends a percent sign:
			// 15 becomes "15%".
			_moneyBonusParameterWidget.SetCurrentValueFormatterFunc ((currentValue) => {
				return string.Format ("{0}%", currentValue);
			});
			base.Awake ();
		}

		/// <summary>
		/// GetComponentInChildren returns null when no attached child implements
		/// ITooltipTutorialTarget.
		/// </summary>
		public ITooltipTutorialTarget GetVehicleLevelBarTooltipTutorialTarget ()
		{
			return _vehicleSaleInfoLevelBarViewRoot.GetComponentInChildren<ITooltipTutorialTarget> ();
		}

		/// <summary>
		/// The immediate branch passes the value as both SetContent arguments; the other branch
		/// passes it once.
		/// </summary>
		public void SetHealthPoints(long healthPoints, bool immediate)
		{
			if (immediate) 
			{
				_healthParameterWidget.SetContent (healthPoints, healthPoints);
			} 
			else 
			{
				_healthParameterWidget.SetContent (healthPoints);
			}
		}

		public void SetBonusForLuxury(long bonusForLuxury, bool immediate)
		{
			if (immediate) 
			{
				_moneyBonusParameterWidget.SetContent (bonusForLuxury, bonusForLuxury);
			} 
			else 
			{
				_moneyBonusParameterWidget.SetContent (bonusForLuxury);
			}
		}

		public void SetCarId (string carId)
		{
			// Only the localization key is set; LocalizedText resolves the displayed name.
			_vehicleNameText.SourceString = ParkingMania2.LocalizationSystem.GarageKeyBuilder.BuildVehicleNameKey (carId);
		}

		public void SetIsBroken (bool isBroken)
		{

		}

		public void SetVehicleSaleInfoLevelBarView (IVehicleSaleInfoLevelBarTopPanelView view)
		{
			UGUITools.AddChild (_vehicleSaleInfoLevelBarViewRoot, view.ToAbstractView ().transform, false);
		}
	}
}
