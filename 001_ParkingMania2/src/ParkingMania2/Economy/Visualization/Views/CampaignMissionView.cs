using ParkingMania2.Economy.Visualization.Presenters;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// A campaign mission in the city game view. It only binds its mission: the campaign mission
    /// is shown by its parking places and the HUD.
    /// </summary>
    public class CampaignMissionView : AbstractView, ICampaignMissionView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new CampaignMissionPresenter(this);
        }
    }
}
