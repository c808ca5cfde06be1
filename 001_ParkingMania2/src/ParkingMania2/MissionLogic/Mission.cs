/*
 * Exposes a mission's localized name, briefing and three task texts. Each is looked up under the
 * GameObject's name plus a suffix, with string.Empty as the second argument. Start creates the
 * tasks under the keys ".task1" to ".task3".
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;

namespace ParkingMania2.MissionLogic
{
	public class Mission : UnityEngine.MonoBehaviour
	{
		public UnityEngine.GameObject Vehicle = null;
		
		[UnityEngine.HideInInspector]
		public object CampaignMission { get; set; }

        public string MissionName
        {
            get { return LocalizationSystem.Localization.Instance.GetLangText(Key + ".name", string.Empty); }
        }
        public int SunTimeIndex = -1;
		
		public string Key
		{
			get { return gameObject.name; }
		}
		
		public string BriefingLocalized
		{
			get
			{
				return LocalizationSystem.Localization.Instance.GetLangText(Key + ".brif", string.Empty);
			}
		}
		
		Task[] tasks;
		
		public class Task
		{
			readonly string missionKey;

			public Task(string missKey)
			{
				missionKey = missKey;
			}
			
			public string Text
			{
				get
				{
					return LocalizationSystem.Localization.Instance.GetLangText(missionKey, string.Empty);
				}
			}
			
			public bool Completed = false;
		}

		/// <summary>
		/// GetTask works only after Start and for indexes 0 to 2; otherwise tasks is null or the
		/// index is out of range, and it throws.
		/// </summary>
		private void Start()
		{
			tasks = new Task[3];
			tasks[0] = new Task(Key + ".task1");
			tasks[1] = new Task(Key + ".task2");
			tasks[2] = new Task(Key + ".task3");
		}

		public Task GetTask(int index)
		{
			return tasks[index];
		}
	}
}
