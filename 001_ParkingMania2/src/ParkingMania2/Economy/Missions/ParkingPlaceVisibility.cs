/*
 * Lists what a parking place is shown as. None is 0, the value 1 has no name, and the rest are set
 * explicitly from 2 to 13.
 */
namespace ParkingMania2.Economy.Missions
{
		public enum ParkingPlaceVisibility
		{
				None,
				TaxiStartPlace = 2,
				TaxiDestinationPlace = 3,
				DeliveryStart = 4,
				DeliveryDestination = 5,
				CampaignStartPlace = 6,
				CampaignTarget = 7,
				PickupStartPlace = 8,
				PickupDestination = 9,
				GarbageStartPlace = 10,
				GarbageDestination = 11,
				ObjectTarget = 12,
				ObjectKey = 13
		}
}
