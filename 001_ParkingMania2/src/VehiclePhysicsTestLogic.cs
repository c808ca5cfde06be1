/*
 * Turns off the traffic manager and alternates between two car sets every 30 seconds, for testing
 * vehicle physics.
 */
using System.Collections;
using ParkingMania2.Engine;
using UnityEngine;

public class VehiclePhysicsTestLogic : MonoBehaviour
{
	#region MonoBehaviour function

	void Awake()
	{
		GameEngine.Instance.TrafficManager.enabled	= false;
		SwitchCarStates();
	}

	void Start()
	{
		StartCoroutine(SwitchCoroutine());
	}
	#endregion

	public GameObject CarSet1;
	public GameObject CarSet2;
	void SwitchCarStates()
	{
		CarSet1.SetActive(!CarSet1.activeSelf);
		// CarSet2 takes the opposite of CarSet1's new state, so exactly one set is active whatever
		// the starting states were.
		CarSet2.SetActive(!CarSet1.activeSelf);
	}
	IEnumerator SwitchCoroutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(30);

			SwitchCarStates();
		}
	}
}
