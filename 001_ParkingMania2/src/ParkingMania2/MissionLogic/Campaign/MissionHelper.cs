/*
 * A static helper holding one shared System.Random instance.
 */
using System;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Campaign
{
	public static class MissionHelper
	{
		private static System.Random random = new System.Random();
	}
}
