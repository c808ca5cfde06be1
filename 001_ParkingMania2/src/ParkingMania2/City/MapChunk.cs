/*
 * Hands this chunk to the map loader under its ArrayIndex only once. If the loader is missing in
 * Awake, Update retries every frame until the loader appears.
 */
using System.Collections.Generic;
using ParkingMania2.Engine;
using UnityEngine;

namespace ParkingMania2.City
{
	public class MapChunk : MonoBehaviour
	{
		public int ArrayIndex = 0;
		public GameObject ObjectsRoot = null;
		public GameObject PrefabsRoot = null;
		private bool _isInited = false;

		public List<ParkingPlacePrefabReference> ParkingPlacePrefabs = new List<ParkingPlacePrefabReference>(0);

		private void Awake()
		{
			if (GameEngine.Instance.DynamicMapLoader != null)
			{
				_isInited = true;
				GameEngine.Instance.DynamicMapLoader.InitChunk(ArrayIndex, this);
			}
		}

		private void Update()
		{
			if (!_isInited)
			{
				if (GameEngine.Instance.DynamicMapLoader != null)
				{
					_isInited = true;
					GameEngine.Instance.DynamicMapLoader.InitChunk(ArrayIndex, this);
				}
			}
		}
	}
}
