/*
 * Mask modes (off, hard or soft); MaskOff is 0 and so is the default value.
 */
namespace TMPro
{
    public enum MaskingTypes
    {
        MaskOff,
        MaskHard,
        MaskSoft
    }
}
