using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Binds a campaign mission to its view in the city game view. The view has no fields, so
    /// nothing is set on it.
    /// </summary>
    public class CampaignMissionPresenter : AbstractPresenter<BaseCampaignMission, ICampaignMissionView>
    {
        public CampaignMissionPresenter(ICampaignMissionView view)
            : base(view)
        {
        }

        protected override void UpdateViewCache(BaseCampaignMission model)
        {
        }

        protected override void SetViewFields(BaseCampaignMission model)
        {
        }
    }
}
