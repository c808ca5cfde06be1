/*
 * Debug panel tabs; declaration order fixes the values, starting with SystemInformation at 0.
 */
namespace SRDebugger
{
    public enum DefaultTabs
    {
        SystemInformation,
        Options,
        Console,
        Profiler,
        BugReporter
    }
}
