/*
 * Drives a message queue widget from this visualizer's state. Entering Show starts the next queued
 * message, and every frame in Show keeps pulling messages until none are queued and no show, wait
 * or hide visualizer is left. It then falls back to Idle, which hides everything. Pause, Play and
 * IsPlaying forward to the queue widget, and teardown uninitialises the queue before the base
 * destroy runs.
 */
using ParkingMania2.Economy.Visualization.Views;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <typeparam name="T">Type of the queue of messages</typeparam>
    public abstract class AbstractQueueVisualizerWidget<T> : AbstractVisualizerWidget
        where T : IAbstractVisualizerQueueWidget
    {
        #region Fields
        [SerializeField]
        private T _visualizerQueueWidget;
        #endregion

        public T VisualizerQueueWidget { get { return _visualizerQueueWidget; } }
        public override bool IsPlaying { get { return _visualizerQueueWidget.IsPlaying; } }

        /// <summary>
        /// Only Show does work here. For example, with two messages queued, two frames each show
        /// one, and the first frame with no message and no show, wait or hide visualizer switches
        /// State to Idle.
        /// </summary>
        void Update()
		{
			if (State == VisualizerState.Show)
			{
				if (VisualizerQueueWidget.HasMessage())
					VisualizerQueueWidget.ShowNextMessage();
				else if (!VisualizerQueueWidget.HasShowVisualizer()
                    && !VisualizerQueueWidget.HasWaitVisualizer()
				    && !VisualizerQueueWidget.HasHideVisualizer())
					State = VisualizerState.Idle;
			}
		}

        public override void Pause()
        {
            VisualizerQueueWidget.Pause();
        }

        public override void Play()
        {
            VisualizerQueueWidget.Play();
        }

        public override void DestroyVisualizer()
        {
            if (VisualizerQueueWidget != null)
                VisualizerQueueWidget.Uninit();

            base.DestroyVisualizer();
        }

        protected override void DoStateChanged()
        {
            switch (State)
            {
                case VisualizerState.Idle:
                    VisualizerQueueWidget.HideAll();
                    break;

                case VisualizerState.Show:
                    VisualizerQueueWidget.ShowNextMessage();
                    break;

                case VisualizerState.Wait:
                    break;

                case VisualizerState.Hide:
                    break;
            }

            base.DoStateChanged();
        }
    }
}
