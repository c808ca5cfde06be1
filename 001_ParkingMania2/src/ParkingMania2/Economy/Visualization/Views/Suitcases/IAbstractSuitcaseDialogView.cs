/*
 * Base suitcase dialog with a close event and Android back-button handling. It is told the
 * suitcase kind and, in a separate call, an award type with a suitcase type. Callers hand it the
 * card views and a dictionary of command data keyed by each card view. One more piece of command
 * data says whether the dialog can be closed.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Suitcases
{
	public interface IAbstractSuitcaseDialogView : IAbstractDialogView, IAndroidBackButtonProcessView
	{
		event Action			CloseButtonClicked;

		void					SetSuitcaseKind(SuitcaseKind suitcaseType);
		void					SetSuitcaseType(AwardType awardType, SuitcaseType suitcaseType);

		void					SetCardViews(IEnumerable<IAbstractCardView> views);
		void					SetCanApplyCards(Dictionary<IAbstractCardView, ICommandData> cardCommandDatas);
		void					SetCanClose(ICommandData commandData);
	}
}
