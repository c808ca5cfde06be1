// Stand-in for SRDebugger: the debugger service (only the bug report sheet is used).
namespace SRDebugger
{
    public interface IDebugService
    {
        /// <summary>
        /// Shows the bug report sheet; onComplete receives whether the user sent a report.
        /// </summary>
        void ShowBugReportSheet(ActionCompleteCallback onComplete = null, bool takeScreenshot = true, string descriptionContent = null);
    }
}
