/*
 * Button for one vehicle component in the upgrade menu, which also serves as a tooltip target. It
 * takes the component type, the selection and lock flags, a new child count, vehicle levels, card
 * progress to the next level, and the current and max level. It also returns the tutorial target
 * of its level bar.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using System;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleComponentMenuButtonView : IView, ITooltipTarget
    {
        event Action SelectButtonClicked;

        IViewButton SelectButton { get; }

        void SetComponentType(VehicleComponentType componentType);

        void SetIsSelected(bool isSelected);

        void SetLocked(bool isLocked);

        void SetNewChildCount(ulong count);

        void SetRequiredVehicleLevel(int level);

        void SetCurrentVehicleLevel(int level);

        void SetRemainCardsToNextLevel(int level);

        void SetRequiredCardsToNextLevel(int cards);

        void SetCollectedCardsToNextLevel(int cards);

        void SetCurrentLevel(int level);

        void SetMaxLevel(int level);

        ITooltipTutorialTarget GetVehicleComponentLevelBarTooltipTutorialTarget();
    }
}
