/*
 * Console log service with counts per severity, two entry lists (Entries and AllEntries), an
 * Updated event and Clear.
 */
using System.Collections.Generic;

namespace SRDebugger.Services
{
    public interface IConsoleService
    {
        int ErrorCount { get; }

        int WarningCount { get; }

        int InfoCount { get; }

        IList<ConsoleEntry> Entries { get; }

        IList<ConsoleEntry> AllEntries { get; }

        event ConsoleUpdatedEventHandler Updated;

        void Clear();
    }
}
