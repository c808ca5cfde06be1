/*
 * Pools crowd humans. GetHuman hands out the first free one or builds a new random one, and
 * ReleaseHuman hides a human and marks it free for reuse. The Free flag, the Animator's enabled
 * flag and the active state of Root and RootBone change together. The whole crowd is shown only
 * while the game status is Game or GamePause.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace ParkingMania2.Crowd
{
	public class CrowdManager : MonoBehaviour
	{
		public const int CrowdSize = 10;

		public GameObject[] Hats;
		public GameObject[] Tops;
		public GameObject[] Bottoms;
		public Transform HumansRoot;

		private List<CrowdHuman> _humansPool = new List<CrowdHuman>();

		private void Awake()
		{
			GameInfo.GameStatusChanged += GameInfoOnGameStatusChanged;
		}

		private void OnDestroy()
		{
			GameInfo.GameStatusChanged -= GameInfoOnGameStatusChanged;
		}

		private void GameInfoOnGameStatusChanged(GameStatus gameStatus, GameStatus oldStatus)
		{
			if (gameStatus == GameStatus.Game || gameStatus == GameStatus.GamePause)
			{
				HumansRoot.gameObject.SetActive(true);
			}
			else
			{
				HumansRoot.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Destroys every pooled human, busy or free, and empties the list.
		/// </summary>
		private void Clear()
		{
			foreach (var human in _humansPool)
			{
				Destroy(human.Root.gameObject);
				Destroy(human.RootBone.gameObject);
			}
			_humansPool.Clear();
		}

		/// <summary>
		/// Unity also calls a MonoBehaviour's Reset in the editor when the component is reset.
		/// </summary>
		public void Reset()
		{
			Clear();
		}

		public CrowdHuman GetHuman()
		{
			for (int i = 0; i < _humansPool.Count; i++)
			{
				if (_humansPool[i].Free)
				{
					SetHumanState(_humansPool[i], true);					
					return _humansPool[i];
				}
			}
			
			// The pool has no cap here: a new human is built whenever none is free.
			return GenerateHuman();
		}

		public void ReleaseHuman(CrowdHuman crowdHuman)
		{
			crowdHuman.Free = true;
			if (crowdHuman.Animator != null)
			{
				crowdHuman.Animator.enabled = false;
			}

			crowdHuman.Root.gameObject.SetActive(false);
			crowdHuman.RootBone.gameObject.SetActive(false);
		}

		private CrowdHuman GenerateHuman()
		{
			var top = Tops[UnityEngine.Random.Range(0, Tops.Length)];
			var bottom = Bottoms[UnityEngine.Random.Range(0, Bottoms.Length)];
			GameObject hat = null;
			// About half of the generated humans get a hat.
			if (UnityEngine.Random.value > 0.5f)
			{
				hat = Hats[UnityEngine.Random.Range(0, Hats.Length)];
			}

			var human = new CrowdHuman(hat, top, bottom);
			_humansPool.Add(human);
			SetHumanState(human, true);
			// Keeps the body's world position while moving it under HumansRoot.
			human.Root.SetParent(HumansRoot, true);
			return human;
		}

		private void SetHumanState(CrowdHuman crowdHuman, bool active)
		{
			crowdHuman.Free = !active;
			if (crowdHuman.Animator != null)
			{
				crowdHuman.Animator.enabled = active;
			}

			crowdHuman.Root.gameObject.SetActive(active);
			crowdHuman.RootBone.gameObject.SetActive(active);
		}
	}
}
