/*
 * Pinned option UI: pin with an order that defaults to -1, unpin, check whether an option is
 * pinned, and a profiler pin flag.
 */
using SRDebugger.Internal;

namespace SRDebugger.Services
{
    public interface IPinnedUIService
    {
        bool IsProfilerPinned { get; set; }

        void Pin(OptionDefinition option, int order = -1);

        void Unpin(OptionDefinition option);

        bool HasPinned(OptionDefinition option);
    }
}
