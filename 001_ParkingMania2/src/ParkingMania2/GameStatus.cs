namespace ParkingMania2
{
    /// <summary>
    /// Coarse status of the game as GameInfo reports it. None is the status before the menu or the
    /// game was first entered; loading screens keep the status they were entered with.
    /// </summary>
    public enum GameStatus
    {
        None,

        MainMenu,

        Game,

        GamePause
    }
}
