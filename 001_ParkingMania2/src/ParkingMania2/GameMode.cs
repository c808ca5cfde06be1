namespace ParkingMania2
{
    /// <summary>
    /// What the player is doing in the city: free driving and jobs, or a campaign mission.
    /// </summary>
    public enum GameMode
    {
        Freeride,

        Campaign
    }
}
