/*
 * Dialog for choosing between saves. It lists PlayerMetaInfo entries and raises MetaInfoClicked
 * with the entry the player picked. It shows loading progress through a CompareSaveDialogViewState
 * and a cloud load result, and it handles close and the Android back button.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface ICompareSaveDialogView : IAbstractDialogView, IAndroidBackButtonProcessView
	{
		event Action								CloseButtonClicked;
		event Action<PlayerMetaInfo>				MetaInfoClicked;

		void										SetSaves(IEnumerable<PlayerMetaInfo> saveMetaInfos);
		void										SetViewState(CompareSaveDialogViewState state);
		void										SetLoadResult(CloudLoadResult loadResult);
	}
}
