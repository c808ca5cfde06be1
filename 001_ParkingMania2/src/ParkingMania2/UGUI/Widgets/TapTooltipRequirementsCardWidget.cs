using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Card slot with a "tap" hint tooltip that the dialog turns on for one slot at a time.
    /// </summary>
    public class TapTooltipRequirementsCardWidget : RequirementsCardWidget
    {
        [SerializeField]
        private GameObject _tooltip;

        public void SetTooltipActive(bool active)
        {
            _tooltip.SetActive(active);
        }
    }
}
