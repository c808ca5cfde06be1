using System;

namespace ParkingMania2.Economy.Core
{
    /// <summary>
    /// Object for repeated time based action
    /// </summary>
    public class RepeatedAction : ITimeDependent, IDisposable
    {
        // random time, pseudo random
        private static Random _random = new Random();

        /// <summary>
        /// maximal period of time, interval between actions
        /// </summary>
        protected float _period;

        /// <summary>
        /// current time, showing how much time is left till perfom action
        /// </summary>
        protected float _currentTime;

        /// <summary>
        /// generated random counter value
        /// </summary>
        protected float _randomFactor;

        /// <summary>
        /// perfomed actin, invoked when timer reached zero, timer restarted
        /// </summary>
        protected Action _action;

        /// <summary>
        /// if true when timer reached zero will subtract _period from _currentTimer,
        /// if false chen will zero _currentTimer
        /// </summary>
        protected bool _useOverflow;

        /// <summary>
        /// Time passed from last invoke of action
        /// </summary>
        public float TimePassed
        {
            // Counts up from the start time and is reset or reduced each time the action fires.
            get { return _currentTime; }
        }

        /// <summary>
        /// Time remained to invoke of action
        /// </summary>
        public float TimeRemaining
        {
            // Uses _period, not RandomTimePeriod, and goes negative when the start time exceeds
            // the period. For example, period 10 with start 12 gives -2.
            get { return _period - _currentTime; }
        }

        /// <summary>
        /// Returns random added to _period time
        /// </summary>
        public float RandomTimePeriod
        {
            // GenerateRandomFactor only ever sets the factor to 1, so this equals _period unless a
            // subclass changes _randomFactor.
            get { return _period * _randomFactor; }
        }

        /// <summary>
        /// Create not initialized RepeatedAction
        /// </summary>
        public RepeatedAction(float period)
            : this(null, period)
        {
        }

        /// <summary>
        /// Create RepeatedAction with specified action, _action will be invoked, _period separates two invokations
        /// </summary>
        public RepeatedAction(Action action, float period)
            : this(action, period, period, false)
        {
        }

        /// <summary>
        /// Create RepeatedAction with extended parameters, such as startTime and
        /// possibility to use overflow
        /// </summary>
        public RepeatedAction(Action action, float period, float startTime, bool useOverflow)
        {
            // The shorter constructors pass startTime = period, so the first UpdateTime call fires
            // the action at once.
            Initialize(action, period, startTime, useOverflow);
        }

        /// <summary>
        /// Set initial properties of repeated action, устанавливает таймер в startTime.
        /// </summary>
        public void Initialize(Action action, float period, float startTime, bool useOverflow = false)
        {
            _action = action;
            _currentTime = startTime;
            _period = period;
            _useOverflow = useOverflow;

            // With overflow, a start time beyond ten periods is clamped to ten. For example,
            // period 5 with start 80 becomes 50. Each UpdateTime fires at most once, so the
            // surplus drains one period per update.
            if (_useOverflow)
                if (_currentTime > _period)
                    if (_currentTime/_period > 10) // no need to calulate more, ceirtanly after 10 periods period will be executed
                        _currentTime = _period*10;

            GenerateRandomFactor();
        }

        /// <summary>
        /// Should be invoked to notify about updates in time
        /// </summary>
        public void UpdateTime(float deltaTime)
        {
            // always add time
            _currentTime += deltaTime;

            // if time bigger than period
            if (_currentTime >= RandomTimePeriod)
            {
                // Overflow keeps the remainder: period 10 and time 13 leave 3. Otherwise the timer
                // drops to 0 and the 3 is lost.
                if (_useOverflow)
                    _currentTime -= RandomTimePeriod;
                else
                    _currentTime = 0;

                // The timer is reset before the action runs, so an action that calls Initialize
                // keeps the values it sets. With no action the timer still resets.
                if (_action != null)
                {
                    _action();
                    GenerateRandomFactor();
                }
            }
        }

        /// <summary>
        /// reset _randomFactor to 1
        /// </summary>
        private void GenerateRandomFactor()
        {
            _randomFactor = 1;
        }

        /// <summary>
        /// Release and make all settings as finished
        /// </summary>
        public virtual void Dispose()
        {
            // A maximal period keeps the timer from reaching its threshold in practice, and the
            // action is dropped.
            _period = float.MaxValue;
            _action = null;
        }
    }

    /// <summary>
    /// Object for repeated time based action
    /// </summary>
    public class RepeatedAbsoluteAction : ITimeDependent, IDisposable
    {
        /// <summary>
        /// offset for period, for example if shold be performed at 12.00 every day
        /// then _offset should be 12*60*60
        /// </summary>
        protected long _offset;

        /// <summary>
        /// Period between actions
        /// </summary>
        protected long _period;

        /// <summary>
        /// perfomed actin, invoked when timer reached zero, timer restarted
        /// </summary>
        protected Action _action;

        /// <summary>
        /// Create not initialized RepeatedAbsoluteAction
        /// </summary>
        public RepeatedAbsoluteAction(long period)
            : this(null, period)
        {
        }

        /// <summary>
        /// Create RepeatedAbsoluteAction with specified action, _action will be invoked, _period separates two invokations
        /// </summary>
        public RepeatedAbsoluteAction(Action action, long period)
            : this(action, period, 0)
        {
        }

        /// <summary>
        /// Create RepeatedAbsoluteAction with specified action, _action will be invoked, _period separates two invokations,
        /// </summary>
        public RepeatedAbsoluteAction(Action action, long period, long offset)
        {
            Initialize(action, period, offset);
        }

        /// <summary>
        /// Set initial properties of repeated action.
        /// </summary>
        public void Initialize(Action action, long period, long offset)
        {
            // Period and offset are stored as given, with no range checks. For a daily action at
            // 12:00 the offset is 12*60*60 = 43200.
            _action = action;
            _offset = offset;
            _period = period;
        }

        /// <summary>
        /// Should be invoked to notify about updates in time
        /// </summary>
        public void UpdateTime(float deltaTime)
        {
            long currentTime = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Release and make all settings as finished
        /// </summary>
        public virtual void Dispose()
        {
            // Mirrors RepeatedAction.Dispose: maximal period, cleared offset and action.
            _period = long.MaxValue;
            _offset = 0;
            _action = null;
        }
    }
}
