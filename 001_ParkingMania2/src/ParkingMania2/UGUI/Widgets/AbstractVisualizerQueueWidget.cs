using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Views;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Queue of messages T2 shown one after another through visualizers T1. The next message is
    /// shown only when no visualizer is showing or waiting; a visualizer back in Idle is reused.
    /// Queues compare by FirstMessageIncomeTime, so sorting puts the oldest waiting message first.
    /// </summary>
    public abstract class AbstractVisualizerQueueWidget<T1, T2> : BaseWidget, IAbstractVisualizerQueueWidget, IComparable
        where T1 : AbstractVisualizerWidget
        where T2 : AbstractMsgIncome
    {
        #region Fields
        [SerializeField]
        protected Transform _visualizerWidgetsRoot;

        private readonly List<T2> _messages = new List<T2>();
        private readonly List<T1> _visualizers = new List<T1>();
        private readonly Dictionary<T1, T2> _shownMessages = new Dictionary<T1, T2>();
        private bool _isPlaying = true;
        private bool _isInitialized;
        #endregion

        #region Properties

        public bool IsPlaying { get { return _isPlaying; } }

        /// <summary>
        /// Positive infinity while the queue is empty.
        /// </summary>
        public float FirstMessageIncomeTime
        {
            get { return _messages.Count > 0 ? _messages[0].IncomeTime : float.PositiveInfinity; }
        }

        protected IList<T2> Messages { get { return _messages; } }

        private IEnumerable<T1> Visualizers
        {
            get
            {
                // Visualizers destroyed elsewhere are dropped (Unity's null check).
                _visualizers.RemoveAll(v => v == null);
                return _visualizers;
            }
        }

        #endregion

        #region Queue

        public virtual bool Init()
        {
            if (_isInitialized)
                return false;

            _isInitialized = true;
            return true;
        }

        public virtual bool Uninit()
        {
            if (!_isInitialized)
                return false;

            _isInitialized = false;
            DestroyVisualizerQueue();
            return true;
        }

        public void Play()
        {
            _isPlaying = true;
            foreach (var visualizer in Visualizers)
                visualizer.Play();
        }

        public void Pause()
        {
            _isPlaying = false;
            foreach (var visualizer in Visualizers)
                visualizer.Pause();
        }

        public void DestroyVisualizerQueue()
        {
            foreach (var visualizer in Visualizers.ToArray())
            {
                visualizer.StateChanged -= OnVisualizerStateChanged;
                visualizer.DestroyVisualizer();
            }

            _visualizers.Clear();
            _shownMessages.Clear();
            _messages.Clear();
        }

        protected void AddMessage(T2 message)
        {
            _messages.Add(message);
        }

        /// <summary>
        /// Drops the queued messages that match and hides the shown ones that match.
        /// </summary>
        protected void RemoveMessages(Predicate<T2> match)
        {
            _messages.RemoveAll(match);
            foreach (var pair in _shownMessages.ToArray())
            {
                if (match(pair.Value) && pair.Key != null && pair.Key.State != VisualizerState.Idle)
                    pair.Key.State = VisualizerState.Hide;
            }
        }

        public bool ShowNextMessage()
        {
            if (_messages.Count == 0 || HasActiveVisualizer())
                return false;

            T1 visualizer = Visualizers.FirstOrDefault(v => v.State == VisualizerState.Idle);
            if (visualizer == null)
            {
                visualizer = CreateVisualizer();
                if (visualizer == null)
                    return false;

                _visualizers.Add(visualizer);
                visualizer.StateChanged += OnVisualizerStateChanged;
            }

            T2 message = _messages[0];
            _messages.RemoveAt(0);
            UpdateVisualizer(visualizer, message);

            if (_isPlaying)
                visualizer.Play();
            else
                visualizer.Pause();

            visualizer.State = VisualizerState.Show;
            return true;
        }

        public void HideAll()
        {
            foreach (var visualizer in Visualizers)
            {
                if (visualizer.State == VisualizerState.Show || visualizer.State == VisualizerState.Wait)
                    visualizer.State = VisualizerState.Hide;
            }
        }

        #endregion

        #region State queries

        public bool HasMessage()
        {
            return _messages.Count > 0;
        }

        /// <summary>
        /// Any visualizer on screen, hiding ones included.
        /// </summary>
        public bool HasVisibleVisualizer()
        {
            return Visualizers.Any(v => v.State != VisualizerState.Idle);
        }

        /// <summary>
        /// Any visualizer presenting its message (showing or waiting).
        /// </summary>
        public bool HasActiveVisualizer()
        {
            return HasShowVisualizer() || HasWaitVisualizer();
        }

        public bool HasIdleVisualizer()
        {
            return Visualizers.Any(v => v.State == VisualizerState.Idle);
        }

        public bool HasShowVisualizer()
        {
            return Visualizers.Any(v => v.State == VisualizerState.Show);
        }

        public bool HasWaitVisualizer()
        {
            return Visualizers.Any(v => v.State == VisualizerState.Wait);
        }

        public bool HasHideVisualizer()
        {
            return Visualizers.Any(v => v.State == VisualizerState.Hide);
        }

        public int CompareTo(object obj)
        {
            var other = obj as IAbstractVisualizerQueueWidget;
            return other == null ? -1 : FirstMessageIncomeTime.CompareTo(other.FirstMessageIncomeTime);
        }

        #endregion

        #region Visualizers

        protected abstract T1 CreateVisualizer();

        /// <summary>
        /// Binds the message to the visualizer that shows it; subclasses put the content on it.
        /// </summary>
        protected virtual void UpdateVisualizer(T1 visualizer, T2 message)
        {
            _shownMessages[visualizer] = message;
        }

        /// <summary>
        /// Called when a visualizer has finished with its message and is Idle again.
        /// </summary>
        protected virtual void OnVisualizerIdle(T1 visualizer, T2 message)
        {
        }

        /// <summary>
        /// Stops tracking a visualizer, so it is never reused for another message.
        /// </summary>
        protected void ForgetVisualizer(T1 visualizer)
        {
            visualizer.StateChanged -= OnVisualizerStateChanged;
            _visualizers.Remove(visualizer);
            _shownMessages.Remove(visualizer);
        }

        private void OnVisualizerStateChanged(IVisualizer visualizer)
        {
            var widget = (T1)visualizer;
            T2 message;
            if (visualizer.State == VisualizerState.Idle && _shownMessages.TryGetValue(widget, out message))
            {
                _shownMessages.Remove(widget);
                OnVisualizerIdle(widget, message);
            }
        }

        #endregion
    }
}
