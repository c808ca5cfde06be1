/*
 * Debug trigger settings: an enabled flag and a PinAlignment position.
 */
namespace SRDebugger.Services
{
    public interface IDebugTriggerService
    {
        bool IsEnabled { get; set; }

        PinAlignment Position{ get; set; }
    }
}
