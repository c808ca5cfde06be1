namespace ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu
{
	/// <summary>
	/// States for IEarnMissionsMenuButtonView.SetViewState: none, job, or waiting for a purchase.
	/// </summary>
	public enum EarnMissionsMenuButtonViewState
	{
		None,
		Job,
		WaitPurchase
	}
}
