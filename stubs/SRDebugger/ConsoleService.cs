// Stand-in for SRDebugger: the log console, holding every message the engine logs.
using System.Collections.Generic;
using SRDebugger.Services;
using UnityEngine;

namespace SRDebugger.Internal
{
    public sealed class ConsoleService : IConsoleService
    {
        /// <summary>
        /// This list has no size limit, and Entries and AllEntries both return it, while
        /// SRDebugger's console caps its entries and can collapse repeated messages in Entries.
        /// </summary>
        private readonly List<ConsoleEntry> _entries = new List<ConsoleEntry>();

        public ConsoleService()
        {
            Application.logMessageReceived += OnLogMessage;
        }

        public int ErrorCount { get; private set; }

        public int WarningCount { get; private set; }

        public int InfoCount { get; private set; }

        public IList<ConsoleEntry> Entries
        {
            get { return _entries; }
        }

        public IList<ConsoleEntry> AllEntries
        {
            get { return _entries; }
        }

        public event ConsoleUpdatedEventHandler Updated;

        public void Clear()
        {
            _entries.Clear();
            ErrorCount = WarningCount = InfoCount = 0;
            if (Updated != null)
                Updated(this);
        }

        private void OnLogMessage(string condition, string stackTrace, LogType type)
        {
            _entries.Add(new ConsoleEntry { Message = condition, StackTrace = stackTrace, LogType = type });
            if (type == LogType.Warning)
                WarningCount++;
            else if (type == LogType.Log)
                InfoCount++;
            else
                ErrorCount++;
            if (Updated != null)
                Updated(this);
        }
    }
}
