using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Awards;
using ParkingMania2.UGUI.Widgets;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
    /// <summary>
    /// Items award whose icons fly to the item bar. The phases of its visualizer tell when: the
    /// bar is asked for on Show, the award is applied on Hide, and the bar is let go on Idle.
    /// </summary>
    public class ParticleItemsAwardVisualizerView : AbstractParticleItemsAwardVisualizerView<AwardMessageVisualizerWidget>
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new ParticleItemsAwardVisualizerPresenter(this);
        }

        #region Unity event methods

        protected override void OnEnable()
        {
            base.OnEnable();
            _visualizer.StateChanged += OnVisualizerStateChanged;
        }

        protected override void OnDisable()
        {
            _visualizer.StateChanged -= OnVisualizerStateChanged;
            base.OnDisable();
        }

        #endregion

        private void OnVisualizerStateChanged(IVisualizer visualizer)
        {
            switch (visualizer.State)
            {
                case VisualizerState.Show:
                    DoShowItemBar();
                    break;
                case VisualizerState.Hide:
                    DoAwardApplied();
                    break;
                case VisualizerState.Idle:
                    DoHideItemBar();
                    break;
            }
        }
    }
}
