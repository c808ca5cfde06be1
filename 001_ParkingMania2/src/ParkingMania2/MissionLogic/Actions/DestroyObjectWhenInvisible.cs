/*
 * On entering, hands each listed game object over for removal and finishes immediately. Objects
 * that are already gone are skipped and inactive ones are destroyed right away. Active ones
 * receive a DestroyWhenInvisible component, which takes over their removal.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using ParkingMania2.Engine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class DestroyObjectWhenInvisible : FsmStateAction
	{
		[UIHint(UIHint.FsmGameObject)]
		public FsmGameObject[] GameObjects;
		
		public override void Reset()
		{
			GameObjects = new FsmGameObject[0];
		}
		
		public override void OnEnter()
		{
            for (int i = 0; i < GameObjects.Length; i++)
            {
			    FsmGameObject phys = GameObjects[i];
			    if (phys.Value == null) // null destroyed
			    {
				    continue;
			    }
			    if (!phys.Value.activeInHierarchy)
			    {
				    UnityEngine.Object.Destroy(phys.Value);
				    continue;
			    }
			    phys.Value.AddComponent<DestroyWhenInvisible>();
            }

            Finish();
		}
	}
}
