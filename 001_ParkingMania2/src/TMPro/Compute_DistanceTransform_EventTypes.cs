/*
 * Distance transform compute event types: processing or completed.
 */
namespace TMPro
{
    public enum Compute_DistanceTransform_EventTypes
    {
        Processing,
        Completed
    }
}
