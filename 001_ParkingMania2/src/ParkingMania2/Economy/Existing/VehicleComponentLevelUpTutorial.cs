/*
 * Finds a component of the player's selected vehicle that can be levelled up, and the tutorial
 * starts only when one exists. StartTutorial stores the component for the tutorial to point at,
 * and CompleteTutorial clears it. The stored component is marked fsIgnore.
 */
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Items;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Existing
{
	public class VehicleComponentLevelUpTutorial : Tutorial
	{
		public VehicleComponentLevelUpTutorial() {}

		public VehicleComponentLevelUpTutorial(TutorialType tutorialType, bool isCompleted = false) : base(tutorialType, isCompleted) {}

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

	    /// <summary>
	    /// Prefers the first component whose CanUpgrade result is OK. Failing that, it takes the
	    /// first that CanUpgradeVehicleComponent accepts, and it returns null when neither pass
	    /// finds one.
	    /// </summary>
	    private VehicleComponent GetCanUpgradeVehicleComponent()
	    {
	        var car = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
	        var vehicleComponents = car.Components;

	        return 
                vehicleComponents.FirstOrDefault(c => c.CanUpgrade().IsOk()) ??
                vehicleComponents.FirstOrDefault(c => CanUpgradeVehicleComponent(c));
	    }

	    /// <summary>
	    /// Accepts Ok and RequiredOk, and accepts NotEnoughItems only when something other than
	    /// cards is short; any other status rejects the component.
	    /// </summary>
	    private bool CanUpgradeVehicleComponent(VehicleComponent vehicleComponent)
	    {
	        var commandData = vehicleComponent.CanUpgrade().CommandData;
	        switch (commandData.CommandStatus)
	        {
                case CommandStatus.Ok:
                case CommandStatus.RequiredOk:
                    return true;
                // A NotEnoughItems result that is not ItemQuantityCommandData rejects the
                // component, and so does a shortfall of Cards.
                case CommandStatus.NotEnoughItems:
                    var itemQuantityCommandData = commandData as ItemQuantityCommandData;
                    return itemQuantityCommandData != null && itemQuantityCommandData.ItemType != ItemType.Cards;
                default:
	                return false;
	        }
	    }
	}
}
