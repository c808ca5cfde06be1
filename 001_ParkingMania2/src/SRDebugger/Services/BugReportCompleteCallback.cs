/*
 * Bug report completion callback that takes a success flag and an error message string.
 */
namespace SRDebugger.Services
{
    public delegate void BugReportCompleteCallback(bool didSucceed, string errorMessage);
}
