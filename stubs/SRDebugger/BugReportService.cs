// Stand-in for SRDebugger: the bug report sender. There is no report server here, so the
// report goes to the log and the handler is told it was not sent.
using SRDebugger.Services;
using UnityEngine;

namespace SRDebugger.Internal
{
    public sealed class BugReportService : IBugReportService
    {
        public void SendBugReport(BugReport report, BugReportCompleteCallback completeHandler, BugReportProgressCallback progressCallback = null)
        {
            Debug.Log(string.Format("Bug report from {0}: {1} ({2} log entries, system information: {3})",
                report.Email, report.UserDescription, report.ConsoleLog == null ? 0 : report.ConsoleLog.Count,
                report.SystemInformation == null ? "none" : string.Join(", ", report.SystemInformation.Keys)));
            if (completeHandler != null)
                completeHandler(false, "No bug report server on the stand-in; the report was logged.");
        }
    }
}
