/*
 * Particle items award view that adds two labels for the luxury bonus and creates a
 * LuxuryParticleItemsAwardVisualizerPresenter to fill them.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Awards;
using TMPro;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
    /// <summary>
    /// Particle items award that also shows the luxury bonus: its multiplier ("x1.5") and the
    /// extra quantity it adds ("+50").
    /// </summary>
    public class LuxuryParticleItemsAwardVisualizerView : ParticleItemsAwardVisualizerView, ILuxuryParticleItemsAwardVisualizerView
    {
        #region Fields

        [SerializeField]
        private TextMeshProUGUI _bonusMultiplierLabel;

        [SerializeField]
        private TextMeshProUGUI _extraQuantityLabel;

        #endregion

        protected override IEntityPresenter CreatePresenter()
        {
            return new LuxuryParticleItemsAwardVisualizerPresenter(this);
        }

        #region ILuxuryParticleItemsAwardVisualizerView

        public void SetBonusMultiplier(float bonusMultiplier)
        {
            // The "0.##" format keeps at most two decimals and drops trailing zeros: 1.5 shows as
            // "x1.5", 2 as "x2" and 1.25 as "x1.25".
            _bonusMultiplierLabel.text = "x" + bonusMultiplier.ToString("0.##");
        }

        public void SetExtraQuantity(long quantity)
        {
            // The quantity is written without grouping, so 1500 shows as "+1500".
            _extraQuantityLabel.text = "+" + quantity;
        }

        #endregion
    }
}
