/*
 * Decides whether the vehicle level-up tutorial can run. It needs the selected vehicle to be
 * upgradable and one of its components to match the vehicle's current level. StartTutorial stores
 * that component, CompleteTutorial clears it, and CanStart finds it again on each read.
 */
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Items;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Existing
{
	public class VehicleLevelUpTutorial : Tutorial
	{
		public VehicleLevelUpTutorial() {}

		public VehicleLevelUpTutorial(TutorialType tutorialType, bool isCompleted = false) : base(tutorialType, isCompleted) {}

	    public override bool CanStart
        {
            get { return base.CanStart && InternalCanStart(); }
        }

        [fsIgnore]
        public VehicleComponent TutorialSelectVehicleComponent { get; protected set; }

	    public override void StartTutorial()
	    {
            TutorialSelectVehicleComponent = GetCanUpgradeVehicleComponent();

	        base.StartTutorial();
	    }

	    public override void CompleteTutorial()
	    {
	        TutorialSelectVehicleComponent = null;

	        base.CompleteTutorial();
	    }

	    private bool InternalCanStart()
	    {
	        var canUpgradeVehicleComponent = GetCanUpgradeVehicleComponent();
	        return canUpgradeVehicleComponent != null;
	    }

	    private VehicleComponent GetCanUpgradeVehicleComponent()
	    {
            var selectedVehicleSaleInfo = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
            // When the vehicle cannot upgrade, the method returns null and CanStart is false.
            if (CanUpgradeVehicle(selectedVehicleSaleInfo))
            {
                return selectedVehicleSaleInfo.Components.FirstOrDefault(c =>
                {
                    // UnlockLevel 4 gives index 3, and 0 or 1 both give 0. The first component
                    // whose index equals the vehicle's CurrentLevelIndex is returned, or null if
                    // none match.
                    var vehicleComponentLevelIndex = System.Math.Max(0, c.UnlockLevel - 1);
                    return vehicleComponentLevelIndex == selectedVehicleSaleInfo.Upgradable.CurrentLevelIndex;
                });
            }

            return null;
	    }

	    /// <summary>
	    /// Uses the same rule as the component tutorial: Ok and RequiredOk pass, and NotEnoughItems
	    /// passes only for a shortfall other than cards. A result that is not
	    /// ItemQuantityCommandData fails, and so does any other status.
	    /// </summary>
	    private bool CanUpgradeVehicle(VehicleSaleInfo vehicleSaleInfo)
	    {
	        var commandData = vehicleSaleInfo.CanUpgrade().CommandData;
	        switch (commandData.CommandStatus)
	        {
                case CommandStatus.Ok:
                case CommandStatus.RequiredOk:
                    return true;
                case CommandStatus.NotEnoughItems:
                    var itemQuantityCommandData = commandData as ItemQuantityCommandData;
                    return itemQuantityCommandData != null && itemQuantityCommandData.ItemType != ItemType.Cards;
                default:
	                return false;
	        }
	    }
	}
}
