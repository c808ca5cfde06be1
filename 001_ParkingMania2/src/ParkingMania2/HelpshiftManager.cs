// Stand-in for the studio's wrapper over an outside help-desk SDK, which is absent here: no FAQ or
// support chat can be opened, so each request is only logged.
using System.Collections.Generic;

namespace ParkingMania2
{
    public class HelpshiftManager
    {
        private static HelpshiftManager _instance;

        public static HelpshiftManager Instance
        {
            get { return _instance ?? (_instance = new HelpshiftManager()); }
        }

        public void ShowFAQClick()
        {
            TorralioLogger.Warn("Help desk is not available: FAQ not shown");
        }

        public void ShowConversationClick(Dictionary<string, object> metadata)
        {
            TorralioLogger.Warn("Help desk is not available: support conversation not started");
        }
    }
}
