/*
 * HUD timer view for a running mission. It writes the remaining time through TextFormatter's
 * hours, minutes and seconds format for the MissionInfoTimerPresenter it creates.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Helper;
using TMPro;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// The time left to the running mission.
    /// </summary>
    public class MissionInfoTimerView : AbstractView, IMissionInfoTimerView
    {
        [SerializeField] private TextMeshProUGUI _remainTimeLabel;

        public void SetRemainTime(float remainTime)
        {
            // The float is passed unchanged, and all formatting is left to the shared
            // TextFormatter.
            _remainTimeLabel.text = TextFormatter.Instance.FormatTimeHhMmSs(remainTime);
        }

        protected override IEntityPresenter CreatePresenter()
        {
            return new MissionInfoTimerPresenter(this);
        }
    }
}
