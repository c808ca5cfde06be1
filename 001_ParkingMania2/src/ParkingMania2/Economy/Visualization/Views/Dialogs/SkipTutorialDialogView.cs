/*
 * Dialog view that forwards its complete tutorial button's clicks, as
 * CompleteTutorialButtonClicked, to the SkipTutorialDialogPresenter it creates. It listens to the
 * button only between OnEnable and OnDisable.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	/// <summary>
	/// Offer to skip the running tutorial; the click of its complete button is passed on as an
	/// event.
	/// </summary>
	public class SkipTutorialDialogView : AbstractDialogView, ISkipTutorialDialogView
	{
		#region Fields

		[SerializeField]
		private SimpleButton _completeTutorialButton;

		#endregion

		public event Action CompleteTutorialButtonClicked;

		protected override IEntityPresenter CreatePresenter()
		{
			return new SkipTutorialDialogPresenter(this);
		}

		#region Unity event methods

		protected override void OnEnable()
		{
			base.OnEnable();
			// This is paired with the removal in OnDisable, so re-enabling the view never adds a
			// second handler.
			_completeTutorialButton.ButtonClicked += OnCompleteTutorialButtonClicked;
		}

		protected override void OnDisable()
		{
			_completeTutorialButton.ButtonClicked -= OnCompleteTutorialButtonClicked;
			base.OnDisable();
		}

		#endregion

		private void OnCompleteTutorialButtonClicked()
		{
			// The handler is copied to a local first, so one removed between the null check and
			// the call cannot cause a null invocation.
			var handler = CompleteTutorialButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}
	}
}
