/*
 * Dialog view driven by a SpeedUpRepairDialogRepairPresenter. The presenter hands in the child
 * views, which are reparented under the serialized roots, and listens to CloseButtonClicked. The
 * close button is wired only while the component is enabled, so a click on a disabled dialog
 * raises nothing.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
		/// <summary>
		/// Speed-up repair dialog: the selected vehicle's health view and the player's repair cards
		/// are parented under their roots; the close and Android back buttons raise
		/// CloseButtonClicked.
		/// </summary>
		public class SpeedUpRepairDialogView : AbstractDialogView, ISpeedUpRepairDialogView
		{
				#region Fields

				[SerializeField]
				private SimpleButton _closeButton;

				[SerializeField]
				private Transform _vehicleSaleInfoRepairViewRoot;

				[SerializeField]
				private Transform _itemStorageRepairCardViewRoot;

				#endregion

				public event Action CloseButtonClicked;

				protected override IEntityPresenter CreatePresenter()
				{
						return new SpeedUpRepairDialogRepairPresenter(this);
				}

				protected override void OnEnable()
				{
						base.OnEnable();
						// Subscribed after the base enable and removed before the base disable, so
						// the handler is attached only while the view is active and repeated
						// enables never add it twice.
						_closeButton.ButtonClicked += OnCloseButtonClicked;
				}

				protected override void OnDisable()
				{
						_closeButton.ButtonClicked -= OnCloseButtonClicked;
						base.OnDisable();
				}

				#region ISpeedUpRepairDialogView

				public void SetVehicleSaleInfoRepairView(IVehicleSaleInfoRepairView view)
				{
						_vehicleSaleInfoRepairViewRoot.AddChild(view.ToAbstractView().transform, false);
				}

				public void SetItemStorageRepairCardView(IItemStorageRepairCardView view)
				{
						_itemStorageRepairCardViewRoot.AddChild(view.ToAbstractView().transform, false);
				}

				public void OnAndroidBackButtonClick()
				{
						// The back button takes the same path as the close button, so listeners
						// cannot tell the two apart.
						OnCloseButtonClicked();
				}

				#endregion

				private void OnCloseButtonClicked()
				{
						// With no subscribers the click is silently dropped.
						CloseButtonClicked?.Invoke();
				}
		}
}
