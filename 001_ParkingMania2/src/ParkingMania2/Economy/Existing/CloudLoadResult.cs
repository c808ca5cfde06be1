namespace ParkingMania2.Economy.Existing
{

    /// <summary>
    /// Outcome of reading a save from the cloud and checking it against this device and game.
    /// </summary>
    public enum CloudLoadResult
    {
        Success,
        NotAuthenticated,
        DataNotLoaded,
        DataCorrupted,
        SaveNotFound,
        NoDataExists,
        SaveCorrupted,
        AnotherDevice,
        HigherSaveVersion
    }

}
