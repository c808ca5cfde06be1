/*
 * Base class for analytics back ends. SendEvent asks CanProcess whether to handle an event, then
 * calls the subclass's SendEventInner inside a try, so any exception is logged as a warning and
 * never reaches the caller. Helper methods cut names, keys and values down to the per-platform
 * limits supplied by subclasses, and log a warning whenever they truncate.
 */
namespace ParkingMania2.GameAnalytics
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using ParkingMania2.Economy.Existing;

	public abstract class AbstractAnalyticsPlatform : IAnalyticsPlatform
	{
		public abstract int AttributesLimit { get; }
		public abstract int KeyCharactersLimit { get; }
		public abstract int EventNameCharactersLimit { get; }
		public abstract int ValueCharactersLimit { get; }

		/// <summary>
		/// The default accepts every event. Subclasses override it to filter events.
		/// </summary>
		public virtual bool CanProcess(AnalyticEvent analyticEvent)
		{
			return true;
		}

		public void SendEvent(AnalyticEvent analyticEvent)
		{
			try
			{
				if (CanProcess(analyticEvent))
				{
					SendEventInner(analyticEvent);
				}
			}
			catch (Exception e)
			{
				TorralioLogger.WarnFormat("{0}: Exception when sending event {1}\n{2}", GetType().Name, analyticEvent.EventName, e);
			}
		}

		/// <summary>
		/// Keeps the first AttributesLimit parameters in list order and drops the rest without
		/// warning.
		/// </summary>
		public virtual IEnumerable<AnalyticParameter> GetAnalyticParameters(AnalyticEvent analyticEvent)
		{
			return analyticEvent.Parameters.Take(AttributesLimit);
		}

		public virtual string ProcessName(string name)
		{
			if (name.Length <= EventNameCharactersLimit)
			{
				return name;
			}

			TorralioLogger.WarnFormat("{0}: Event name {1} is longer than {2} characters", GetType().Name, name, EventNameCharactersLimit);
			return name.Substring(0, EventNameCharactersLimit);
		}

		public virtual string ProcessKey(string key)
		{
			if (key.Length <= KeyCharactersLimit)
			{
				return key;
			}

			TorralioLogger.WarnFormat("{0}: Attribute key {1} is longer than {2} characters", GetType().Name, key, KeyCharactersLimit);
			return key.Substring(0, KeyCharactersLimit);
		}

		public virtual object ProcessValue(object value)
		{
			// A null value becomes the empty string and then goes through the virtual string
			// overload, so subclass overrides of that overload also apply here. Non-string values
			// are returned unchanged.
			if (value == null)
			{
				return ProcessValue(string.Empty);
			}

			if (value is string)
			{
				return ProcessValue((string)value);
			}

			return value;
		}

		/// <summary>
		/// Example: with a limit of 200, a 250-character value is cut to its first 200 characters
		/// and a warning is logged. A null string throws on Length.
		/// </summary>
		public virtual string ProcessValue(string value)
		{
			if (value.Length <= ValueCharactersLimit)
			{
				return value;
			}

			TorralioLogger.WarnFormat("{0}: Attribute value {1} is longer than {2} characters", GetType().Name, value, ValueCharactersLimit);
			return value.Substring(0, ValueCharactersLimit);
		}

		/// <summary>
		/// Truncates like the Process methods but logs nothing.
		/// </summary>
		protected string TakeFirstCharacters(string value, int limit)
		{
			return value.Length > limit ? value.Substring(0, limit) : value;
		}

		protected abstract void SendEventInner(AnalyticEvent analyticEvent);
	}
}
