/*
 * Debug window that lists campaign missions grouped by their MissionInfo.Tag. Initialize builds a
 * dictionary from tag to mission menu views through ViewFactory, and SetViewFields hands that
 * dictionary to the view. UpdateViewCache builds a fresh dictionary and destroys any old view that
 * no tag still holds. Campaign.Changed only pushes the current dictionary again without rebuilding
 * it. Uninitialize runs base.Uninitialize, then destroys every view under every tag and clears the
 * field.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Presenters.Windows;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    public class CampaignDebugWindowPresenter : AbstractWindowPresenter<ICampaignDebugWindowView>,
                                                ICampaignDebugWindowPresenter
    {
        /// <summary>
        /// Null before Initialize and after Uninitialize.
        /// </summary>
        protected Dictionary<string, IEnumerable<ICampaignMissionMenuView>> _campaignMissionMenuDictionaryViews;

        public CampaignDebugWindowPresenter(ICampaignDebugWindowView view) : base(view) { }

        protected override void Initialize(Player model, ICampaignDebugWindowView view)
        {
            base.Initialize(model, view);

            // OfType keeps only missions that implement ICampaignMission; all others get no menu
            // view.
            _campaignMissionMenuDictionaryViews =
                GetOrCreateCampaignMissionMenuViews(_model.Campaign.Missions.OfType<ICampaignMission>());
        }

        protected override void Uninitialize(Player model, ICampaignDebugWindowView view)
        {
            base.Uninitialize(model, view);

            // All tags are flattened so every view is destroyed once.
            var criteriaRadioToggleViews = GetViews(_campaignMissionMenuDictionaryViews);
            foreach (var v in criteriaRadioToggleViews)
            {
                v.DestroyView();
            }
            _campaignMissionMenuDictionaryViews = null;
        }

        protected override void UpdateViewCache(Player model)
        {
            UpdateCampaignMissionMenuViews(model.Campaign.Missions.OfType<ICampaignMission>());
        }

        protected override void SetViewFields(Player campaign)
        {
            _view.SetMissionViews(_campaignMissionMenuDictionaryViews);
        }

        protected override void SubscribeEvents(Player model, ICampaignDebugWindowView view)
        {
            base.SubscribeEvents(model, view);

            model.Campaign.Changed += OnChanged;
        }

        protected override void UnsubscribeEvents(Player model, ICampaignDebugWindowView view)
        {
            // Unsubscribes before the base, the reverse of SubscribeEvents.
            model.Campaign.Changed -= OnChanged;

            base.UnsubscribeEvents(model, view);
        }

        protected virtual Dictionary<string, IEnumerable<ICampaignMissionMenuView>>
            GetOrCreateCampaignMissionMenuViews(IEnumerable<ICampaignMission> missions)
        {
            // Example: missions tagged A, A, B give {A: [v1, v2], B: [v3]}. ToList makes each
            // group a fixed list, so views are created once and not again on every enumeration.
            return missions
                .GroupBy(m => m.MissionInfo.Tag)
                .ToDictionary(g => g.Key,
                              g => g.Select(ViewFactory.GetOrCreateView<IEntity, ICampaignMissionMenuView>).ToList().AsEnumerable());
        }

        protected virtual void UpdateCampaignMissionMenuViews(IEnumerable<ICampaignMission> missions)
        {
            var oldViewDictionary = _campaignMissionMenuDictionaryViews;
            var newViewDictionary = GetOrCreateCampaignMissionMenuViews(_model.Campaign.Missions.OfType<ICampaignMission>());

            var oldViews = GetViews(oldViewDictionary);
            var newViews = GetViews(newViewDictionary);

            // The comparison spans all tags, so a view that moves to another tag is kept.
            foreach (var v in oldViews)
            {
                if (!newViews.Contains(v))
                    v.DestroyView();
            }

            _campaignMissionMenuDictionaryViews = newViewDictionary;
        }

        protected IEnumerable<ICampaignMissionMenuView> GetViews(Dictionary<string, IEnumerable<ICampaignMissionMenuView>> dictionary)
        {
            // Flattens all groups into one new list; an empty dictionary yields an empty list.
            return dictionary.Aggregate(new List<ICampaignMissionMenuView>(), (list, pair) =>
            {
                list.AddRange(pair.Value);
                return list;
            });
        }

        private void OnChanged(object sender, System.EventArgs e)
        {
            SetViewFields();
        }
    }
}
