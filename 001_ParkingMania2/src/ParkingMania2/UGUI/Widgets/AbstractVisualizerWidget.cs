using System;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// On-screen visualizer that passes through the idle, show, wait and hide phases. Setting
    /// State to a new value runs DoStateChanged, which raises StateChanged.
    /// </summary>
    public abstract class AbstractVisualizerWidget : BaseWidget, IVisualizer
    {
        #region Fields
        private VisualizerState _state = VisualizerState.Idle;
        #endregion

        public event Action<IVisualizer> StateChanged;
        public event Action VisualizerDestroyed;

        public VisualizerState State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    DoStateChanged();
                }
            }
        }

        public abstract bool IsPlaying { get; }

        public abstract void Play();

        public abstract void Pause();

        /// <summary>
        /// Reports the destruction, then destroys the visualizer's object.
        /// </summary>
        public virtual void DestroyVisualizer()
        {
            if (VisualizerDestroyed != null)
            {
                VisualizerDestroyed();
            }

            Destroy(gameObject);
        }

        protected virtual void DoStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this);
            }
        }
    }
}
