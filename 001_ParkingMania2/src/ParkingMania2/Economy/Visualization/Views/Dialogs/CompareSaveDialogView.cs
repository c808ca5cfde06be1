/*
 * Dialog view for choosing between saves. SetViewState switches between a loading display and the
 * save list. SetSaves rebuilds one widget per save and remembers which meta info each widget
 * stands for, so a widget click can be reported as that save's PlayerMetaInfo through
 * MetaInfoClicked. The close button and the Android back button both raise CloseButtonClicked, and
 * the button is listened to only while the view is enabled.
 */
using System;
using System.Collections.Generic;

using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;

using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs {
	/// <summary>
	/// The save comparison: while loading it shows _loadingObject (over _fadeObject when loading
	/// with a fade); when choosing, one SaveMetaInfoWidget per save under _savesRoot, whose click
	/// reports that save's meta info. The Android back button counts as close.
	/// </summary>
	public class CompareSaveDialogView : AbstractDialogView, ICompareSaveDialogView {
		#region Fields

		[SerializeField]
		private SimpleButton _closeButton;

		[SerializeField]
		private LocalizedText _descriptionText;

		[SerializeField]
		private Transform _savesRoot;

		[SerializeField]
		private SaveMetaInfoWidget _saveMetaInfoWidgetPrefab;

		[SerializeField]
		private GameObject _loadingObject;

		[SerializeField]
		private GameObject _fadeObject;

		/// <summary>
		/// Maps each live widget to the save it shows; its keys are exactly the widgets created by
		/// the last SetSaves.
		/// </summary>
		private readonly Dictionary<SaveMetaInfoWidget, PlayerMetaInfo> _saveWidgets = new Dictionary<SaveMetaInfoWidget, PlayerMetaInfo>();

		#endregion

		#region Events

		public event Action CloseButtonClicked;

		public event Action<PlayerMetaInfo> MetaInfoClicked;

		#endregion

		#region AbstractDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new CompareSaveDialogPresenter(this);
		}

		protected override void OnEnable() {
			base.OnEnable();

			_closeButton.ButtonClicked += OnCloseButtonClicked;
		}

		protected override void OnDisable() {
			_closeButton.ButtonClicked -= OnCloseButtonClicked;

			base.OnDisable();
		}

		#endregion

		#region ICompareSaveDialogView implementation

		public void OnAndroidBackButtonClick() {
			// Back does nothing while the close button is hidden or disabled.
			if (_closeButton.isActiveAndEnabled) {
				OnCloseButtonClicked();
			}
		}

		/// <summary>
		/// Replaces the widgets of the saves set before.
		/// </summary>
		public void SetSaves(IEnumerable<PlayerMetaInfo> saveMetaInfos) {
			// Handlers are removed before destruction, so an old widget can no longer report a
			// click.
			foreach (var widget in _saveWidgets.Keys) {
				widget.Clicked -= OnSaveMetaInfoWidgetClicked;
				Destroy(widget.gameObject);
			}
			// Cleared after the loop, since changing the dictionary while enumerating its keys
			// would throw.
			_saveWidgets.Clear();

			foreach (var metaInfo in saveMetaInfos) {
				var widget = Instantiate(_saveMetaInfoWidgetPrefab);
				_savesRoot.AddChild(widget.transform, false);
				widget.SetContent(metaInfo);
				widget.Clicked += OnSaveMetaInfoWidgetClicked;
				_saveWidgets.Add(widget, metaInfo);
			}
		}

		/// <summary>
		/// ChooseSave shows only the save list, and LoadSaveWithFade shows loading over the fade.
		/// Any other state shows loading without the fade and hides the list.
		/// </summary>
		public void SetViewState(CompareSaveDialogViewState state) {
			_loadingObject.SetActive(state != CompareSaveDialogViewState.ChooseSave);
			_fadeObject.SetActive(state == CompareSaveDialogViewState.LoadSaveWithFade);
			_savesRoot.gameObject.SetActive(state == CompareSaveDialogViewState.ChooseSave);
		}

		public void SetLoadResult(CloudLoadResult loadResult) {
			_descriptionText.SourceString = CompareSaveKeyBuilder.BuildDescriptionKey(loadResult);
		}

		#endregion

		private void OnCloseButtonClicked() {
			var handler = CloseButtonClicked;
			if (handler != null) {
				handler();
			}
		}

		private void OnSaveMetaInfoWidgetClicked(object sender, EventArgs eventArgs) {
			var handler = MetaInfoClicked;
			if (handler != null) {
				// The sender must be one of the current widgets; an unknown sender makes the
				// dictionary lookup throw KeyNotFoundException.
				handler(_saveWidgets[(SaveMetaInfoWidget)sender]);
			}
		}
	}
}
