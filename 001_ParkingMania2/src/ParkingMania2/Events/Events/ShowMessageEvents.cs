/*
 * Two ShowMessageEvent variants: one also records the speaking character's name, and the other is
 * a warning message. Their constructors only pass the message, the parameters or the event type on
 * to the ShowMessageEvent constructors, storing CharacterName where there is one.
 */
using System.Collections.Generic;

namespace ParkingMania2.Events.Events 
{
    public class ShowCharacterMessageEvent : ShowMessageEvent
	{
		public readonly string CharacterName;

		public ShowCharacterMessageEvent(string message, string characterName) : base(message)
		{
			CharacterName = characterName;
		}

		public ShowCharacterMessageEvent(string message, string characterName, GameEventType eventType) : base(message, eventType)
		{
			CharacterName = characterName;
		}
	}

	// ReSharper disable once InconsistentNaming
    public class WarningMessageEvent : ShowMessageEvent
	{
		public WarningMessageEvent(string message, Dictionary<string, object> parameters) : base(message, parameters)
		{
		}

		public WarningMessageEvent(string message) : base(message)
		{
		}

		public WarningMessageEvent(string message, GameEventType eventType) : base(message, eventType)
		{
		}
	}
}
