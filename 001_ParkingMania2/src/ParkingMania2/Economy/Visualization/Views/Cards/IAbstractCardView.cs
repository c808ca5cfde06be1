/*
 * Base card view. SetCardViewState chooses among five states, and the count and job-card flag are
 * set directly. Selection goes through Select, SelectButton and the Selected event, which passes
 * the card itself.
 */
using System;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Economy.MVPFramework.View;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
		public enum CardViewState
		{
				None,
				WheelFortuneSelected,
				StorePurchased,
				ForwardSide,
				BackwardSide
		}

		public interface IAbstractCardView : IView
		{
				event Action<IAbstractCardView> Selected;

				IViewButton SelectButton { get; }

				void SetCardViewState(CardViewState state);

				void SetCardCount(long cardCount);

				void SetIsJobCard(bool isJobCard);

				void Select();
		}
}
