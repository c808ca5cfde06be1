/*
 * Text element contract: shared material, canvas rebuild per update stage, and instance id; any
 * Unity Object already supplies GetInstanceID.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public interface ITextElement
    {
        Material sharedMaterial { get; }

        void Rebuild(CanvasUpdate update);

        int GetInstanceID();
    }
}
