/*
 * Sprite placement in text, given as sprite, character and vertex indexes.
 */
namespace TMPro
{
    public struct TMP_SpriteInfo
    {
        public int spriteIndex;
        public int characterIndex;
        public int vertexIndex;
    }
}
