/*
 * Exposes the Camera used by the debugger.
 */
using UnityEngine;

namespace SRDebugger.Services
{
    public interface IDebugCameraService
    {
        Camera Camera { get; }
    }
}
