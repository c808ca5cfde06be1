/*
 * States of a download, with None first so it is the default value.
 */
namespace ParkingMania2.Economy.Core.Containers
{
    public enum DownloaderState
    {
        None,
        Downloading,
        AlreadyUpToDate,
        SuccessfullyDownloaded,
        Fail
    }
}
