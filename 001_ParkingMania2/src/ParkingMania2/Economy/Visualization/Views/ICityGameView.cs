/*
 * City view that receives mission views by type. Freeride views can be set as a list or added one
 * at a time. Taxi, pizza (typed as IComplexMissionView), campaign, pickup and garbage views are
 * set here only as whole lists.
 */
using System.Collections.Generic;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface ICityGameView : IView
		{
				void SetFreerideMissionsView(IEnumerable<IAbstractFreerideMissionView> views);

				void AddFreerideMissionView(IAbstractFreerideMissionView view);

				void SetTaxiMissionViews(IEnumerable<ITaxiMissionView> views);

				void SetPizzaMissionViews(IEnumerable<IComplexMissionView> views);

				void SetCampaignMissionViews(IEnumerable<ICampaignMissionView> views);

				void SetPickupMissionViews(IEnumerable<IPickupMissionView> views);

				void SetGarbageMissionViews(IEnumerable<IGarbageMissionView> views);
		}
}
