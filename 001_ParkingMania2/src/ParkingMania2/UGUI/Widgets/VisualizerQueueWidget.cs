using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Queue of award views. Each view brings its own visualizer and is placed under the root when
    /// queued; once its visualizer has shown and hidden, the view is destroyed.
    /// </summary>
    public class VisualizerQueueWidget : AbstractVisualizerQueueWidget<AbstractVisualizerWidget, VisualizerQueueWidget.AwardMsgIncome>
    {
        /// <summary>
        /// An award view waiting to be shown; its duration is the view's own.
        /// </summary>
        public class AwardMsgIncome : AbstractMsgIncome
        {
            public AwardMsgIncome(IAbstractAwardVisualizerView view) : base(0f)
            {
                View = view;
            }

            public IAbstractAwardVisualizerView View { get; private set; }
        }

        public void AddMessage(IAbstractAwardVisualizerView view)
        {
            _visualizerWidgetsRoot.AddChild(((Component)view).transform, false);
            AddMessage(new AwardMsgIncome(view));
        }

        /// <summary>
        /// The visualizer is the one of the award view about to be shown, the first queued.
        /// </summary>
        protected override AbstractVisualizerWidget CreateVisualizer()
        {
            var view = (Component)Messages[0].View;
            return view.GetComponentInChildren<AbstractVisualizerWidget>(true);
        }

        protected override void OnVisualizerIdle(AbstractVisualizerWidget visualizer, AwardMsgIncome message)
        {
            base.OnVisualizerIdle(visualizer, message);
            ForgetVisualizer(visualizer);
            message.View.DestroyView();
        }
    }
}
