/*
 * Splits an area into a grid of 1500-unit cells on X and Z, and parents objects under one district
 * GameObject per cell, created on first use. Init measures a root's bounds and builds two matching
 * grids, one for objects and one for prefabs. Add and the position lookups map a point to a
 * clamped cell. Start re-measures from this transform and reorders the districts, and Cleanup
 * removes empty ones.
 */
using UnityEngine;

namespace ParkingMania2.City
{
	[ExecuteInEditMode]
	public class DistrictsRoot : MonoBehaviour
	{
		private const int ClusterSize = 1;

		public int SizeX;
		public int SizeZ;

		public Vector3 Corner;

		public Column[] ColumnsObjects;

		public Column[] ColumnsPrefabs;

		public const float CellSize = 1500;
		private Bounds _bounds;

		private void Start()
		{
			InitBounds(transform);
			SortObjects();
			SortPrefabs();
		}

		private void InitBounds(Transform root)
		{
			_bounds = HelperFunctions.GetBounds(root, false, true, true);
			// Truncating and then adding one gives a partial cell its own column: a width of 3200
			// gives 3200 / 1500 = 2.13, so 3 columns.
			SizeX = (int) (_bounds.size.x / CellSize) + 1;
			SizeZ = (int) (_bounds.size.z / CellSize) + 1;
			// X and Z are counted from the minimum corner of the bounds, while districts are
			// placed at the top height of the bounds.
			Corner = _bounds.min;
			Corner.y = _bounds.max.y;
		}

		public void Init(Transform objectsRoot)
		{
			InitBounds(objectsRoot);

			InitColumns(out ColumnsObjects, SizeX, SizeZ);
			InitColumns(out ColumnsPrefabs, SizeX, SizeZ);
		}

		private void InitColumns(out Column[] columns, int sizeX, int sizeZ)
		{
			columns = new Column[sizeX];
			for (int i = 0; i < sizeX; i++)
			{
				var column = new Column();
				column.Rows = new Transform[sizeZ];
				columns[i] = column;
			}
		}

		private Transform GetDistrict(int x, int z, Column[] columns, string name)
		{
			Transform district = columns[x].Rows[z];
			if (district == null)
			{
				district = new GameObject(name + "-district" + x + "-" + z).transform;
				// Places the district at the cell centre: x = 1 gives 1.5 × 1500 = 2250 from
				// Corner.
				district.position = Corner + new Vector3((x + 0.5f) * CellSize, 0, (z + 0.5f) * CellSize);
				district.parent = transform;
				columns[x].Rows[z] = district;
			}

			return district;
		}

		private Transform GetDistrict(Vector3 position, Column[] columns, string name)
		{
			var relativePosition = position - Corner;
			int x = (int)(relativePosition.x / CellSize);
			int z = (int)(relativePosition.z / CellSize);

			// Clamping sends points outside the grid to the nearest edge cell, so the index stays
			// inside Rows and the columns array.
			x = Mathf.Clamp(x, 0, SizeX - 1);
			z = Mathf.Clamp(z, 0, SizeZ - 1);

			return  GetDistrict(x, z, columns, name);
		}

		public Transform GetDistrictForObjectPosition(Vector3 position)
		{
			return GetDistrict(position, ColumnsObjects, "1Objects");
		}

		public Transform GetDistrictForPrefabPosition(Vector3 position)
		{
			return GetDistrict(position, ColumnsPrefabs, "2Prefabs");
		}

		public void Add(Transform obj)
		{
			var b = HelperFunctions.GetBounds(obj, false, true, true);

			var relativePosition = b.center - Corner;
			int x = (int) (relativePosition.x / CellSize);
			int z = (int) (relativePosition.z / CellSize);

			// With ClusterSize 1 this leaves x and z unchanged.
			x = x - x % ClusterSize;
			z = z - z % ClusterSize;

			x = Mathf.Clamp(x, 0, SizeX - 1);
			z = Mathf.Clamp(z, 0, SizeZ - 1);
			
			var district = GetDistrict(x, z, ColumnsObjects, "1Objects");

			obj.parent = district;
		}

		[System.Serializable]
		public class Column
		{
			public Transform[] Rows;
		}

		public void SortObjects()
		{
			SortColumns(ColumnsObjects);
		}

        
		public void SortPrefabs()
		{
			SortColumns(ColumnsPrefabs);
		}

		/// <summary>
		/// Every district is detached and then reattached in column order, which rebuilds this
		/// transform's child order by x, then z.
		/// </summary>
		private void SortColumns(Column[] columns)
		{
			var values = new System.Collections.Generic.List<Transform>();
			foreach (var column in columns)
			{
				foreach (var row in column.Rows)
				{
					if (row != null)
					{
						row.parent = null;
						values.Add(row);
					}
				}
			}

			foreach (var row in values)
			{
				row.parent = transform;
			}

		}

		public void Cleanup()
		{
			// The loop runs backwards because DestroyImmediate removes the child at once and
			// shifts the later indices.
			for (int i = transform.childCount - 1; i >= 0; i--)
			{
				var child = transform.GetChild(i);
				if (child.childCount == 0)
				{
					var comps = child.GetComponents<Component>();
					// A GameObject always has its Transform, so a count of one means the child
					// holds nothing else.
					if (comps.Length == 1)
					{
						DestroyImmediate(child.gameObject);
					}
				}
			}
		}
	}
}
