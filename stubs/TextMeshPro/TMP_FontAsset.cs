// Small replacement for TextMesh Pro, written from the game's calls: the font asset the tree's TMP_FontWeights refers to.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }
}
