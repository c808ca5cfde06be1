/*
 * Sends a bug report; progressCallback defaults to null, so callers may omit it.
 */
namespace SRDebugger.Services
{
    public interface IBugReportService
    {
        void SendBugReport(BugReport report, BugReportCompleteCallback completeHandler, BugReportProgressCallback progressCallback = null);
    }
}
