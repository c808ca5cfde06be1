/*
 * Holds per-kind level thresholds for status messages and publishes a status event only when a
 * kind's message text changes. SetMessageInfos loads the thresholds. SetLevel maps a level to the
 * first threshold at or above it and passes that message to SetMessage. SetMessage caches the last
 * text per kind, so repeats are suppressed until ResetMessage clears the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Engine;
using ParkingMania2.Events.Events;
using ParkingMania2.Events;
using ParkingMania2.LocalizationSystem;
using UnityEngine;

namespace ParkingMania2.Economy
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	public class StatusMessageManager
	{
		private Dictionary<StatusMessageKind, String> _currentState = new Dictionary<StatusMessageKind, String>();

		private Dictionary<StatusMessageKind, List<StatusMessageInfo>> _messages = new Dictionary<StatusMessageKind, List<StatusMessageInfo>>();


		public void SetMessageInfos(StatusMessageInfo[] infos)
		{
			// Sorting before grouping leaves each kind's list in ascending level order, which
			// SetLevel's first-match scan relies on. Each call replaces the whole table.
			_messages = infos.OrderBy(i => i.Level).GroupBy(i => i.MessageKind).ToDictionary(v => v.Key, v => v.ToList());
		}

		public void ResetMessage(StatusMessageKind kind)
		{
			_currentState.Remove(kind);
		}

		public Boolean SetMessage(StatusMessageKind kind, String message, Single level)
		{
			if (String.IsNullOrEmpty(message))
			{
				return false;
			}

			// Only a new or changed text publishes an event and returns true.
			if (!_currentState.ContainsKey(kind) || (_currentState[kind] != message))
			{
				_currentState[kind] = message;

				IGameEvent gameEvent;
				if (kind == StatusMessageKind.MissionTime)
				{
					var mission = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.ActiveMissions.FirstOrDefault();

					if (mission is IFreerideMission)
					{
						// Clears the Intersection flag from the freeride type before it goes into
						// the event.
						var freerideMissionType = ((IFreerideMission) mission).FreerideMissionType & (~FreerideMissionType.Intersection);

						gameEvent = new MissionStatusMessageEvent(kind, message, freerideMissionType);
					}
					else
					{
						gameEvent = new StatusMessageEvent(kind, message);
					}
				}
				else
				{
					gameEvent = new StatusMessageEvent(kind, message);
				}
				
				if (kind == StatusMessageKind.MissionTime)
				{
					// The second argument goes from 1 at level 0 down to 0.5 at level 1 or above;
					// for example, level 0.25 gives 0.875.
					GameEngine.Instance.SoundManager.PlaySound("AddTime", 0.5f + (1f-Mathf.Clamp01(level))*0.5f);
				}

				GameEventSystem.Instance.AddEvent(gameEvent);
				return true;
			}
		
			return false;
		}

		public Boolean SetLevel(StatusMessageKind kind, Single level)
		{
			// For example, with thresholds 0.25, 0.5 and 1, a level of 0.3 picks the 0.5 entry. A
			// level above every threshold returns false.
			for (Int32 index = 0; index < _messages[kind].Count; index++)
			{
				if (level <= _messages[kind][index].Level)
				{
					return SetMessage(kind, _messages[kind][index].MessageType, level);
				}
			}

			return false;
		}
	}
}
