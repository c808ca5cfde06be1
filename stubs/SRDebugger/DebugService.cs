// Stand-in for SRDebugger: the debugger service. There is no sheet to show, so it is closed
// unsent: onComplete gets false at the next frame, as after a user dismissed the sheet.
using UnityEngine;

namespace SRDebugger.Internal
{
    public sealed class DebugService : IDebugService
    {
        public void ShowBugReportSheet(ActionCompleteCallback onComplete = null, bool takeScreenshot = true, string descriptionContent = null)
        {
            Debug.Log("Bug report sheet (no UI on the stand-in, closed unsent): " + descriptionContent);
            if (onComplete == null)
                return;
            var sheet = new GameObject("SRDebugger.BugReportSheet").AddComponent<NextFrameCallback>();
            sheet.Callback = () => onComplete(false);
        }

        private sealed class NextFrameCallback : MonoBehaviour
        {
            public System.Action Callback;

            private void Update()
            {
                Destroy(gameObject);
                Callback();
            }
        }
    }
}
