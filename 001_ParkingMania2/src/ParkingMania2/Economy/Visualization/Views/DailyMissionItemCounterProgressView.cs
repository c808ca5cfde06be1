using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// Progress of a job that counts gained items: the item's icon, the gained and required
    /// counts, a fill for the part reached, the vehicle kind it counts for and a completed mark.
    /// </summary>
    public class DailyMissionItemCounterProgressView : AbstractView, IDailyMissionItemCounterProgressView
    {
        #region Fields

        /// <summary>
        /// Localization key of the vehicle kind; {0} is the vehicle kind.
        /// </summary>
        [SerializeField] private string _vehicleKindKeyFormat = "&prefabs.windows.carsWindow.vehicle_kind_{0}&";
        [SerializeField] private LocalizedText _vehicleKindLabel;
        [SerializeField] private Image _requiredItemIconImage;
        [SerializeField] private TextMeshProUGUI _currentCountLabel;
        [SerializeField] private TextMeshProUGUI _requiredCountLabel;
        [SerializeField] private Image _counterProgressImage;
        [SerializeField] private GameObject _completedMark;

        #endregion

        #region IDailyMissionItemCounterProgressView

        public void SetRequiredItemType(ItemType itemType)
        {
            _requiredItemIconImage.sprite = UGUIRoot.Instance.SpriteManager.GetItemIconSprite(itemType).Sprite;
        }

        public void SetRequiredCount(long count)
        {
            _requiredCountLabel.text = count.ToString();
        }

        public void SetCurrentCount(long count, bool immediate)
        {
            _currentCountLabel.text = count.ToString();
        }

        public void SetCounterProgress(float progress, bool immediate)
        {
            _counterProgressImage.fillAmount = progress;
        }

        public void SetIsCompleted(bool isCompleted)
        {
            _completedMark.SetActive(isCompleted);
        }

        public void SetVehicleKind(VehicleKind vehicleKind)
        {
            _vehicleKindLabel.SourceString = string.Format(_vehicleKindKeyFormat, vehicleKind);
        }

        #endregion

        protected override IEntityPresenter CreatePresenter()
        {
            return new DailyMissionItemCounterProgressPresenter(this);
        }
    }
}
