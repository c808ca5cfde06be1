/*
 * Masking offset units, percentage or pixels; Percentage is 0.
 */
namespace TMPro
{
    public enum MaskingOffsetMode
    {
        Percentage,
        Pixel
    }
}
