using ParkingMania2.Economy.Existing;

namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Keys of the texts shown about a cloud save, one per load result.
    /// </summary>
    public static class CompareSaveKeyBuilder
    {
        public static string BuildDescriptionKey(CloudLoadResult loadResult)
        {
            return $"&prefabs.dialogs.compareSaveDialog.description_{loadResult}&";
        }
    }
}
