using UnityEngine.Advertisements;

#if !UNITY_EDITOR
namespace ParkingMania2.AD
{
    public enum ShowResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2,
    }
}
#endif
