/*
 * Declares the mission pack marker states and the marker contract that receives them through
 * SetViewState. The marker also gets the mission pack info and a notification flag with a count.
 * It also receives completed and total mission counts, an expire time and its limit, a required
 * vehicle id, a completion flag, and command data saying whether the pack can be purchased.
 */
using ParkingMania2.Economy.Config;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	public enum MissionPackMapMarkerViewState
	{
		None,
		Selected,
		Deselected,
		Completed,
		Locked
	}

	public interface IAbstractMissionPackMapMarkerView : IAbstractMapMarkerView
	{
		void						SetMissionPackInfo(MissionPackInfo missionPackInfo);
		void						SetNotificationActive(bool active, ulong count);
		void						SetCompletedMissionCount(int count);
		void						SetTotalMissionCount(int count);
		void						SetExpireTimeLimit(float time);
		void						SetExpireTime(float time);
		void						SetRequiredVehicleId(string carId);
		void						SetIsCompleted(bool isCompleted);
		void						SetViewState(MissionPackMapMarkerViewState state);
		void						SetCanPurchaseCommandData(ICommandData commandData);
	}
}
