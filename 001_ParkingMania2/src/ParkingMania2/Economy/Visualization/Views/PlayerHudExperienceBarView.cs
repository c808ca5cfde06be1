using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// HUD experience bar, shown while the experience changes: the experience count, a fill for
    /// the part of the level reached and the experience the level starts at and ends at.
    /// </summary>
    public class PlayerHudExperienceBarView : AbstractPlayerHudItemBarView<QuantityParameterWidget>, IPlayerHudExperienceBarView
    {
        [SerializeField]
        private Image _levelProgressImage;

        [SerializeField]
        private Text _spentExperienceLabel;

        [SerializeField]
        private Text _requiredExperienceLabel;

        protected override IEntityPresenter CreatePresenter()
        {
            return new PlayerHudExperienceBarPresenter(this);
        }

        public void SetLevelProgress(float levelProgress, bool immediate)
        {
            _levelProgressImage.fillAmount = levelProgress;
        }

        public void SetSpentExperience(long quantity)
        {
            _spentExperienceLabel.text = quantity.ToString();
        }

        public void SetRequiredExperience(long quantity)
        {
            _requiredExperienceLabel.text = quantity.ToString();
        }
    }
}
