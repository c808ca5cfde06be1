/*
 * Text element kind, a character or a sprite; Character is 0.
 */
namespace TMPro
{
    public enum TMP_TextElementType
    {
        Character,
        Sprite
    }
}
