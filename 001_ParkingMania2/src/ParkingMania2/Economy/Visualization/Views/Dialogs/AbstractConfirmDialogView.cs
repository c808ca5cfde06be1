using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	/// <summary>
	/// Base of dialogs with a confirm and a close button; their clicks are passed on as events.
	/// The Android back button counts as close while the close button is shown.
	/// </summary>
	public abstract class AbstractConfirmDialogView : AbstractDialogView, IAbstractConfirmDialogView
	{
		[SerializeField]
		protected SimpleButton _confirmButton;

		[SerializeField]
		protected SimpleButton _closeButton;

		public event Action ConfirmButtonClicked;

		public event Action CloseButtonClicked;

		public IViewButton ConfirmButton
		{
			get { return _confirmButton; }
		}

		public IViewButton CloseButton
		{
			get { return _closeButton; }
		}

		public virtual void OnAndroidBackButtonClick()
		{
			if (_closeButton.isActiveAndEnabled)
			{
				OnCloseButtonClicked();
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			_confirmButton.ButtonClicked += OnConfirmButtonClicked;
			_closeButton.ButtonClicked += OnCloseButtonClicked;
		}

		protected override void OnDisable()
		{
			_confirmButton.ButtonClicked -= OnConfirmButtonClicked;
			_closeButton.ButtonClicked -= OnCloseButtonClicked;

			base.OnDisable();
		}

		private void OnConfirmButtonClicked()
		{
			var handler = ConfirmButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}

		private void OnCloseButtonClicked()
		{
			var handler = CloseButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}
	}
}
