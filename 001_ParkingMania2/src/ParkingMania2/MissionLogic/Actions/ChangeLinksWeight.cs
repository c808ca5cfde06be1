/*
 * Mission-state action that, on entering, changes the weight of each listed navigation link
 * between two waypoints, then finishes at once. Each waypoint is identified by the number formed
 * from the digits in its name, so only those digits reach the navigation system.
 */
using System.Linq;
using HutongGames.PlayMaker;
using ParkingMania2.Engine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class ChangeLinksWeight : FsmStateAction
	{
		public class LinkDescription
		{
			public FsmString StartWaypointName;
			public FsmString EndWaypointName;
			public FsmFloat Weight;
		}

		public LinkDescription[] Links;

		public override void Reset()
		{
			Links = new LinkDescription[1];
		}

		public override void OnEnter()
		{
			for (int i = 0; i < Links.Length; i++)
			{
				// The start and end names are parsed separately, and a name that fails to parse
				// still passes 0 to ChangeLinkDistance.
				GameEngine.Instance.NavigationSystem.ChangeLinkDistance(ParseWaypointNum(Links[i].StartWaypointName.Value), ParseWaypointNum(Links[i].EndWaypointName.Value), Links[i].Weight.Value);
			}

			Finish();
		}

		/// <summary>
		/// Joins every digit in the name in order and parses the result: "Waypoint12" gives 12, and
		/// so does "A1B2". A name with no digits logs an error and returns 0.
		/// </summary>
		private int ParseWaypointNum(string waypointName)
		{
			string digits = waypointName.Where(char.IsDigit).Aggregate(string.Empty, (res, ch) => res + ch);
			int waypointNum = 0;

			if (!int.TryParse(digits, out waypointNum))
			{
				TorralioLogger.Error("Incorrect waypoint name");
			}

			return waypointNum;
		}
	}
}
