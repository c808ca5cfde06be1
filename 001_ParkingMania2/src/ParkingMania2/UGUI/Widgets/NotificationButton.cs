/*
 * Button with a notification badge showing a count, plus an upgrade badge, exposing the
 * notification badge as a tutorial tooltip target.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    public class NotificationButton : SimpleButton, IViewNotificationButton
    {
        [SerializeField] protected BaseWidget _notificationWidget;
        [SerializeField] protected TextMeshProUGUI _quantityTextLabel;
        
        [SerializeField] protected BaseWidget _upgradeWidget;
        [SerializeField] protected TextMeshProUGUI _upgradeQuantityTextLabel;


        public void SetNotificationContent(bool active, ulong count)
        {
            _notificationWidget.gameObject.SetActive(active);
            _quantityTextLabel.gameObject.SetActive(active);
            // count is unsigned, so only 0 takes this branch: a zero count shows "!" and 5 shows
            // "5".
            _quantityTextLabel.text = count <= 0 ? "!" : count.ToString();
        }
        
        public void SetUpgradeContent(bool active, ulong count)
        {
            _upgradeWidget.gameObject.SetActive(false);
        }

        /// <summary>
        /// This delegates to the badge widget, so the tooltip points at the badge rather than the
        /// whole button.
        /// </summary>
        public ITooltipTutorialTarget GetNotificationTooltipTutorialTarget()
        {
            return _notificationWidget.GetTooltipTutorialTarget();
        }
    }
}
