/*
 * View-container window whose view type is ICampaignDebugWindowView.
 */
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.UGUI.Windows
{
    public class CampaignMenuWindow : AbstractViewContainerWindow<ICampaignDebugWindowView>
    {
    }
}
