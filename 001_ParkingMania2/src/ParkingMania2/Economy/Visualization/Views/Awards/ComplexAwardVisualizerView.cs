using System.Collections.Generic;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Awards;
using ParkingMania2.UGUI.Widgets;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
    /// <summary>
    /// Visualizer of a complex award: the visualizers of the awards it holds are queued and played
    /// one after another.
    /// </summary>
    public class ComplexAwardVisualizerView : AbstractAwardVisualizerView<QueueVisualizerWidget>, IComplexAwardVisualizerView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new ComplexAwardVisualizerPresenter(this);
        }

        #region IComplexAwardVisualizerView

        public void SetAwardViews(IEnumerable<IAbstractAwardVisualizerView> views)
        {
            foreach (IAbstractAwardVisualizerView view in views)
            {
                _visualizer.VisualizerQueueWidget.AddMessage(view);
            }
        }

        #endregion
    }
}
