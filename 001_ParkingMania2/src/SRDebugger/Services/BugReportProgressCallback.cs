/*
 * Bug report progress callback that receives a float progress value.
 */
namespace SRDebugger.Services
{
    public delegate void BugReportProgressCallback(float progress);
}
