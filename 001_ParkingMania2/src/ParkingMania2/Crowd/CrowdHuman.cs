/*
 * Assembles one crowd character from a top, a bottom and an optional hat prefab. The top instance
 * is the body: it supplies the Animator, the Root and the skeleton, and the first child of the top
 * without a SkinnedMeshRenderer becomes RootBone. The meshes of the other pieces are moved under
 * Root and rebound to that skeleton by bone name, and then their leftover instances are destroyed.
 * Each mesh gets its own random vertex colour.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace ParkingMania2.Crowd
{
	public class CrowdHuman
	{
		public Animator Animator { get; private set; }
		public Transform RootBone { get; private set; }
		public Transform Root { get; private set; }

		public bool Free = true;

		public CrowdHuman(GameObject hatPrefab, GameObject topPrefab, GameObject bottomPrefab)
		{
			GenerateRandomHuman(hatPrefab, topPrefab, bottomPrefab);
		}

		public void GenerateRandomHuman(GameObject hatPrefab, GameObject topPrefab, GameObject bottomPrefab)
		{
			var prefabs = new List<GameObject>();
			prefabs.Add(Object.Instantiate(topPrefab));
			prefabs.Add(Object.Instantiate(bottomPrefab));
			if (hatPrefab != null)
			{
				prefabs.Add(Object.Instantiate(hatPrefab));
			}

			Animator = prefabs[0].GetComponent<Animator>();
			Root = prefabs[0].transform;
			for (var i = 0; i < Root.childCount; i++)
			{
				var child = Root.GetChild(i);
				var smr = child.GetComponent<SkinnedMeshRenderer>();

				if (smr == null)
				{
					RootBone = child; 
					break;
				}
			}

			var smr0 = prefabs[0].GetComponentInChildren<SkinnedMeshRenderer>();
			RandomizeColor(smr0);
			// Starts at 1 because the top is already bound to its own skeleton.
			for (int i = 1; i < prefabs.Count; i++)
			{
				var smr = prefabs[i].GetComponentInChildren<SkinnedMeshRenderer>();
				smr.transform.parent = Root;
				RandomizeColor(smr);

				var bones = smr.bones;
				for (int j = 0; j < bones.Length; j++)
				{
					// Rebinds each bone by name into the top's skeleton, so the piece follows the
					// body's animation.
					bones[j] = FindChildByName(bones[j].name, RootBone);
				}

				smr.bones = bones;
				smr.rootBone = FindChildByName(smr.rootBone.name, RootBone);
				// The renderer was reparented first, so destroying the piece's instance leaves its
				// mesh under Root.
				Object.Destroy(prefabs[i].gameObject);
			}
		}

		public void RandomizeColor(SkinnedMeshRenderer smr)
		{
			// Copies the mesh so that writing vertex colours leaves the shared mesh asset
			// unchanged.
			smr.sharedMesh = Object.Instantiate(smr.sharedMesh);

			var color = HelperFunctions.HSVToRGB(UnityEngine.Random.value, UnityEngine.Random.Range(0.7f, 0.8f), UnityEngine.Random.Range(0.6f, 0.8f));
			
			var colors = new Color[smr.sharedMesh.vertexCount];
			for (var i = 0; i < colors.Length; i++)
			{
				colors[i] = color;
			}

			smr.sharedMesh.colors = colors;
			smr.sharedMesh.UploadMeshData(false);
		}

		private static Transform FindChildByName(string name, Transform root)
		{
			if (root.name == name)
			{
				return root.transform;
			}
			foreach (Transform node in root)
			{
				var val = FindChildByName(name, node);
                if (val != null)
                {
                	return val;
                }
			}

			return null;
		}
	}
}
