/*
 * Base class for game events. It holds the event type and a state whose real changes raise
 * StateChanged, and it can describe itself as an analytics event through reflection.
 * CreateAnalyticEvent names the result after the runtime class and adds a parameter for each
 * public readable property and each public field, each value converted by AddParameter.
 */
using System;
using ParkingMania2.Economy;
using ParkingMania2.GameAnalytics;
using System.Reflection;

namespace ParkingMania2.Events.Events
{
	public class AbstractGameEvent : IGameEvent
	{
		private GameEventState _state;

		/// <summary>
		/// Events made with only a type start in GameEventState.New.
		/// </summary>
		public AbstractGameEvent(GameEventType eventType) : this(eventType, GameEventState.New)
		{
		}

		public AbstractGameEvent(GameEventType eventType, GameEventState state)
		{
			_state = state;
		    EventType = eventType;
		}

        public event Action<IGameEvent, GameEventState> StateChanged;

        public GameEventType EventType { get; protected set; }

        public GameEventState State
		{
			get { return _state; }
			set
			{
				// StateChanged fires only on an actual change; assigning the current state again
				// raises nothing.
				if (_state != value)
				{
					_state = value;
					if(StateChanged != null)
						StateChanged(this, _state);
				}
			}
		}


        public virtual AnalyticEvent CreateAnalyticEvent()
        {
            var type = GetType();
            var result = new AnalyticEvent(type.Name, new AnalyticParameter[0]);
            // GetMembers returns public members, inherited ones included, so EventType and State
            // also become parameters.
            var members = type.GetMembers();
            foreach (var member in members)
            {
                if (member is PropertyInfo)
                {
                    // GetGetMethod returns only a public getter, and properties without one are
                    // skipped.
                    var getMethod = ((PropertyInfo)member).GetGetMethod();
                    if (getMethod != null)
                        AddParameter(result, member.Name, getMethod.Invoke(this, null));
                }
                else if (member is FieldInfo)
                {
                    var fieldInfo = (FieldInfo) member;
                    if (fieldInfo.IsPublic)
                        AddParameter(result, member.Name, fieldInfo.GetValue(this));
                }
            }
            return result;
        }

	    public void AddParameter(AnalyticEvent analyticEvent, string key, object value)
	    {
			// Null values add no parameter.
			if (value == null)
				return;
	        // Numbers are widened (float to double, int to long), an IEntity becomes "TypeName
	        // Id=…", and anything else is turned into a string, so an enum gives its name.
	        if (value is bool)
	            analyticEvent.AddParameter(key, (bool)value);
            else if (value is double)
                analyticEvent.AddParameter(key, (double)value);
            else if (value is float)
                analyticEvent.AddParameter(key, (double)(float)value);
            else if (value is int)
                analyticEvent.AddParameter(key, (long)(int)value);
            else if (value is long)
                analyticEvent.AddParameter(key, (long)value);
            else if(value is IEntity)
                analyticEvent.AddParameter(key, value.GetType().Name + " Id=" + ((IEntity) value).Id);
            else
                analyticEvent.AddParameter(key, string.Empty + value);
	    }
	}
}
