/*
 * Points player navigation at mission targets when the state is entered. With no targets,
 * navigation is disabled and the city's single possible target is cleared. Otherwise the position
 * of each active target game object is added to the city's list of possible targets and also
 * written to the navigator target.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Economy;
using ParkingMania2.Geometry;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Navigation;
using System.Collections.Generic;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
    [ActionCategory("PM2 Actions")]
    public class SetNavigationTarget : FsmStateAction
    {
        [ArrayEditor(VariableType.GameObject)]
	    public FsmArray Targets;

        public override void Reset()
        {
			if (Targets != null)
			{
				Targets.Reset();
			}
        }

        public override void OnEnter()
        {
			if (Targets == null ||
				Targets.Length == 0 )
			{
				NavigationSystem.DisableNavigation();
				PlayerManager.Instance.Player.City.PossibleNavigationTarget = null;
			}
			else
			{
				List<Vector3g> possibleTargets = new List<Vector3g>(Targets.Length);
				for (int index = 0; index < Targets.Length; ++index)
				{
					GameObject targetGameObject = Targets.Values[index] as GameObject;
					// Entries that are null, inactive or not game objects are skipped; if none
					// remain, the city receives an empty list.
					if ( targetGameObject != null && 
						targetGameObject.activeSelf )
					{
						Vector3 target = targetGameObject.transform.position;
						possibleTargets.Add(new Vector3g(target.x, target.y, target.z));
						// This is overwritten for each active target, so the navigator ends up on
						// the last active one in array order.
						NavigationSystem.NavigatorTarget = targetGameObject.transform.position;
					}
				}

				PlayerManager.Instance.Player.City.PossibleNavigationTargets = possibleTargets;
			}

            Finish();
        }
    }
}
