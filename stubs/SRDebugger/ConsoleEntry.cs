// Stand-in for SRDebugger: one message of the log console.
using UnityEngine;

namespace SRDebugger.Services
{
    public class ConsoleEntry
    {
        public string Message;
        public string StackTrace;
        public LogType LogType;
    }
}
