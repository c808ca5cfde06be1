/*
 * A character dialog action that shows a tutorial message built from a mission-scoped localization
 * key. The key joins the nearest Mission's key with TextKey. The speaking character comes from
 * TagOverride or, when that is empty, from the campaign mission's tag.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.Events;
using UnityEngine;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.MissionLogic.Actions
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	[ActionCategory("PM2 Actions")]
	public class ShowCharacterDialog : ShowDialog
	{
		[HideInInspector]
		public FsmString TextKey;

		[HideInInspector]
		public FsmString TagOverride;

		public string Localization
		{
			get
			{
				return LocalizationSystem.Localization.Instance.GetLangText(Key);
			}
		}

		public string Key
		{
			get
			{
				// Searches this object and its parents, including inactive ones, and uses the
				// first Mission found. For example, mission key "M1" with TextKey "Intro" gives
				// "M1.Intro".
				Mission mission = Owner.gameObject.GetComponentsInParent<Mission>(true)[0];
				return mission.Key + "." + TextKey.Value;
			}
		}

		protected string CharacterName
		{
			get
			{
				return !string.IsNullOrEmpty(TagOverride.Value) ? TagOverride.Value : CampaignMission.MissionInfo.Tag;
			}
		}

		protected string TextLocalizationKey
		{
			get
			{
				// Wraps the key in ampersands, so "M1.Intro" becomes "&M1.Intro&". The dialog
				// event receives this wrapped form, not Key itself.
				return string.Format("&{0}&", Key);
			}
		}

		public override void Reset()
		{
			base.Reset();
			TextKey = new FsmString();
			TagOverride = new FsmString();
			// Set after base.Reset, so this default replaces whatever the base chose.
			DialogType.Value = Economy.MVPFramework.View.DialogType.MessageTutorial;
		}

		protected override void ShowDialogByType(DialogType dialogType)
		{
			// Posts the tutorial message event with the wrapped localization key and the character
			// name.
			GameEventSystem.Instance.AddEvent(new ShowMessageTutorialDialogControlEvent(TextLocalizationKey, CharacterName));
		}
	}
}
