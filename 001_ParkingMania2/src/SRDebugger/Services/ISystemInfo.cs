/*
 * One system info entry: a title, a boxed value and a private flag.
 */
namespace SRDebugger.Services
{
    public interface ISystemInfo
    {
        string Title { get; }

        object Value { get; }

        bool IsPrivate { get; }
    }
}
