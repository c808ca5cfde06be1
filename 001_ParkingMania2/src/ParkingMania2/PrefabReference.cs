/*
 * Stands in a scene for a prefab. When enabled, it places an instance of ReferenceObject at its
 * own position and rotation, sets that instance's colliders and rigidbodies to either live physics
 * or kinematic, and switches it on. In play mode an instance comes from a static per-prefab queue
 * when one is waiting, otherwise from ResourceManager. On destroy in play mode the instance may be
 * parked under a shared root and queued, subject to CacheSizeLimit. Static dictionaries keyed by
 * the prefab's instance ID are shared by every component, and ClearPrefabReferencesCache resets
 * them. Several properties cache component lookups behind flags, which InstanceObject's setter
 * resets.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParkingMania2 {
	[SelectionBase]
	public class PrefabReference: MonoBehaviour {
		/// <summary>
		/// Per-prefab queue cap checked in OnDestroy. At 0, Count &gt;= 0 holds for every queue, so
		/// no instance is ever queued.
		/// </summary>
		public const int CacheSizeLimit = 0;

		/// <summary>
		/// Shared parent for queued instances. Awake finds it by name or creates it, and OnDestroy
		/// skips queuing while it is null.
		/// </summary>
		private static GameObject _cacheRootGameObject = null;
        /// <summary>
        /// Inactive instances waiting for reuse, keyed by the prefab object's GetInstanceID.
        /// </summary>
        private static readonly Dictionary<int, Queue<GameObject>> _deactivatedPrefabInstance = new Dictionary<int, Queue<GameObject>>();
        /// <summary>
        /// Components that took an instance of each prefab, keyed the same way. A set is created
        /// only on a prefab's first fresh instantiation in play mode.
        /// </summary>
        private static readonly Dictionary<int, HashSet<PrefabReference>> _prefabRefs = new Dictionary<int, HashSet<PrefabReference>>();

		/// <summary>
		/// In SpawnPrefab, true gives enabled colliders with non-kinematic bodies, and false gives
		/// disabled colliders with kinematic bodies.
		/// </summary>
		public bool IncludeColliders = true;
		public float ActivateRadius = 2.5f;
		public GameObject Reference;
		[SerializeField] protected GameObject Instance;		

		private bool _deactiaved;

		private bool _irbUseCache;
		private Rigidbody[] _instanceRigidBody;

		private bool _icUseCache;
		private Collider[] _instanceColliders;

		protected bool _isrdUseCache;
		protected bool _isReferenceDynamic;

		protected bool _ircUseCache;
		protected bool _isReferenceColliders;

		protected bool _irmUseCache;
		protected bool _isReferenceMesh;

		/// <summary>
		/// Virtual so subclasses can redirect the object that instantiation, the queue lookup and
		/// CalculateActivateRadius work on.
		/// </summary>
		public virtual GameObject ReferenceObject	{ get { return Reference; } }
		public virtual Vector3 ReferencePosition	{ get { return transform.position; } }

		/// <summary>
		/// Setting the instance clears both component caches, so the next read of InstanceRigidbody
		/// or InstanceColliders searches the new object.
		/// </summary>
		public GameObject InstanceObject {
			get {
				return Instance;
			}
		    set {
		        Instance = value;
		        _irbUseCache = false;
		        _icUseCache = false;
		    }
		}
	    public Rigidbody[] InstanceRigidbody {
			get {
				// On a cache miss with a live instance, searches it including inactive children
				// and stores the result through the setter, which raises the flag. Otherwise it
				// returns the stored array, which is null if nothing was ever found.
				return !_irbUseCache && IsInstanceSpawned ? InstanceRigidbody = Instance.GetComponentsInChildren<Rigidbody>(true) : _instanceRigidBody;
			}
		    private set {
			    _instanceRigidBody = value;
			    _irbUseCache = true;
			}
		}

		/// <summary>
		/// Same caching scheme as InstanceRigidbody, but the setter is public, so callers can
		/// substitute their own array.
		/// </summary>
		public Collider[] InstanceColliders {
			get {
				return !_icUseCache && IsInstanceSpawned ? InstanceColliders = Instance.GetComponentsInChildren<Collider>(true) : _instanceColliders;
			}
		    set {
			    _instanceColliders = value;
			    _icUseCache = true;
			}
		}
		public virtual bool IsReferenceDynamic
		{
			get
			{
				if (_isrdUseCache)
				{
					return _isReferenceDynamic;
				}

				PrefabManagement.ResourceLink resourceLink;
				GameObject prefab;
				// True when Reference holds any rigidbody, even on inactive children, or carries a
				// ResourceLink whose Resources path loads a prefab with one. The result is
				// computed once, then served from the flag.
				var isDynamic = Reference != null && (
					Reference.GetComponentsInChildren<Rigidbody>(true).Length > 0 ||
					((resourceLink = Reference.GetComponent<PrefabManagement.ResourceLink>()) != null &&
					 (prefab = Resources.Load<GameObject>(resourceLink.Path)) != null && 
					 prefab.GetComponentsInChildren<Rigidbody>(true).Length > 0)
				);
				IsReferenceDynamic = isDynamic;
				return isDynamic;
			}
		    set {
			    _isrdUseCache = true;
			    _isReferenceDynamic = value;
			}
		}
		public bool IsReferenceColliders
		{
			get
			{
				if (_ircUseCache)
				{
					return _isReferenceColliders;
				}

				PrefabManagement.ResourceLink resourceLink;
				GameObject prefab;
				// Same two-way test as IsReferenceDynamic, applied to colliders.
				var hasColliders = Reference != null && (
					Reference.GetComponentsInChildren<Collider>(true).Length > 0 ||
					((resourceLink = Reference.GetComponent<PrefabManagement.ResourceLink>()) != null &&
					 (prefab = Resources.Load<GameObject>(resourceLink.Path)) != null &&
					 prefab.GetComponentsInChildren<Collider>(true).Length > 0)
					);
				IsReferenceColliders = hasColliders;
				return hasColliders;
			}
		    set {
			    _isReferenceColliders = value;
			    _ircUseCache = true;
			}
		}
		public bool IsReferenceMesh {
			get {
			    if (Reference == null) {
			        return false;
			    }
			    // Unlike the two properties above, this getter never checks its flag first, so it
			    // reloads the resource on every read.
			    var meshFilterCount = Reference.GetComponentsInChildren<MeshFilter>(true).Length > 0;
				var isResourceLink = Reference.GetComponent<PrefabManagement.ResourceLink>() != null;
                if (Reference.GetComponent<PrefabManagement.ResourceLink>() == null) { return meshFilterCount; }
			    var resouceExists = Resources.Load<GameObject>(Reference.GetComponent<PrefabManagement.ResourceLink>().Path) != null;
			    if (Resources.Load<GameObject>(Reference.GetComponent<PrefabManagement.ResourceLink>().Path) == null) { return meshFilterCount; }
                var IsResourceLinkHasMesh = Resources.Load<GameObject>(Reference.GetComponent<PrefabManagement.ResourceLink>().Path).GetComponentsInChildren<MeshFilter>(true).All(filter => filter.sharedMesh != null);
                // Both early returns above leave the cache untouched. Here the link and the
                // resource exist, and a linked prefab with no MeshFilter at all counts as having
                // meshes, since All over an empty sequence is true.
                IsReferenceMesh = meshFilterCount || 
				                  (isResourceLink && resouceExists && IsResourceLinkHasMesh);
				// The setter just raised _irmUseCache, so this returns _isReferenceMesh.
				return !_irmUseCache ? IsReferenceMesh : _isReferenceMesh;
			}
		    set {
		        _isReferenceMesh = value;
		        _irmUseCache = true;
		    }
		}

		public virtual bool IsInstanceSpawned {
			get {
			    return Instance != null;
			}
		}

		/// <summary>
		/// After ClearPrefabReferencesCache nulls the static field, the next Awake finds the same
		/// root again by name.
		/// </summary>
		void Awake(){
            if (_cacheRootGameObject == null) {
		        if ((_cacheRootGameObject = GameObject.Find("CacheGameObjectRoot")) == null) {
		            _cacheRootGameObject = new GameObject("CacheGameObjectRoot");
		        }
		    }
        }

		protected virtual void OnEnable() {
			SpawnPrefab();
		}

		/// <summary>
		/// Raises drag and angular drag to at least 0.5 (0.1 becomes 0.5, 2 stays 2), makes bodies
		/// dynamic and puts them to sleep. Returns false when nothing is spawned.
		/// </summary>
		public bool Sleep () {
			if (IsInstanceSpawned && InstanceRigidbody != null) {
				var rigidbodies = InstanceRigidbody;
				foreach (var rb in rigidbodies) {
					rb.drag = Mathf.Max (rb.drag, 0.5f);
					rb.angularDrag = Mathf.Max (rb.angularDrag, 0.5f);
					rb.isKinematic = false;
					rb.detectCollisions = true;
					rb.Sleep ();
				}
				return true;
			}
			return false;
		}

		void OnDestroy () {
		    if (IsInstanceSpawned) {
                // Outside play mode, or with no root, the instance is only forgotten, neither
                // destroyed nor queued.
                if (!Application.isPlaying || _cacheRootGameObject == null) {
                    InstanceObject = null;
                    return;
                }

				HashSet<PrefabReference> prefabRefSet;
                if (_prefabRefs.TryGetValue(ReferenceObject.GetInstanceID(), out prefabRefSet) && prefabRefSet != null) {
                    prefabRefSet.Remove(this);
                }

			    Queue<GameObject> deactivatedPrefab = null;
				_deactivatedPrefabInstance.TryGetValue (ReferenceObject.GetInstanceID(), out deactivatedPrefab);
				if (deactivatedPrefab == null) {
					_deactivatedPrefabInstance[ReferenceObject.GetInstanceID()] = deactivatedPrefab = new Queue<GameObject>();
				}
				if (deactivatedPrefab.Count >= CacheSizeLimit) {
					InstanceObject = null;
					return;
				}
			    // A queued object is parked inactive under the root, and the field is cleared so
			    // this component no longer holds it.
			    Instance.transform.parent = _cacheRootGameObject.transform;
			    Instance.SetActive (false);
			    deactivatedPrefab.Enqueue (Instance);
			    InstanceObject = null;
			}
		}

        /// <summary>
        /// Метод возвращает закэшированный экземпляр префаба или создает новый, если запущен из-под редактора или кэш пуст
        /// </summary>
        static GameObject GetPrefabCacheByIdOrInstantiate (PrefabReference prefabReference, Transform parent, bool disablePrefab) {
			var prefab = prefabReference.ReferenceObject;
			var pos = prefabReference.ReferencePosition;
			var rot = prefabReference.transform.rotation;
			if (!Application.isPlaying) {
				return PrefabManagement.ResourceManager.Instance.Instantiate (prefab, pos, rot, parent, disablePrefab);
			}
		    Queue<GameObject> deactivatedPrefab = null;
		    HashSet<PrefabReference> prefabRefSet;
		    // A missing, null or empty queue all lead to a fresh instance.
		    if (!_deactivatedPrefabInstance.TryGetValue(prefab.GetInstanceID(), out deactivatedPrefab) || deactivatedPrefab == null || deactivatedPrefab.Count <= 0) {
                // Создание нового экземпляра
                if (!_prefabRefs.TryGetValue(prefab.GetInstanceID(), out prefabRefSet) || prefabRefSet == null) {
                    // Runs only on a prefab's first fresh instance: registers the set and switches
                    // the prefab's own active rigidbodies to interpolation.
                    var rbs = prefab.GetComponentsInChildren<Rigidbody>();
                    if (rbs != null) {
                        _prefabRefs[prefab.GetInstanceID()] = new HashSet<PrefabReference> {prefabReference};
                        foreach (var rb in rbs) {
                            rb.interpolation = RigidbodyInterpolation.Interpolate;
                        }
                    }
                } else {
                    prefabRefSet.Add(prefabReference);
                }
                return PrefabManagement.ResourceManager.Instance.Instantiate (prefab, pos, rot, parent, disablePrefab);
		    } else {
                // Получение экземпляра из кэша
		        var item = deactivatedPrefab.Dequeue ();
		        item.transform.parent = null;
		        item.transform.position = pos;
		        item.transform.rotation = rot;
		        // Added only if a set exists, that is, if this prefab was freshly instantiated
		        // since the last clear.
		        if (_prefabRefs.TryGetValue(prefab.GetInstanceID(), out prefabRefSet) && prefabRefSet != null) {
                    prefabRefSet.Add(prefabReference);
                }
		        return item;
		    }
		}

		/// <summary>
		/// Resets all static queue state. The root object stays in the scene, and the queued
		/// objects are not destroyed here.
		/// </summary>
		public static void ClearPrefabReferencesCache() {
            _cacheRootGameObject = null;
            _deactivatedPrefabInstance.Clear ();
            _prefabRefs.Clear();
		}

		public virtual void SpawnPrefab () {
            if (Reference == null) {
                TorralioLogger.Warn ("Reference == null", this);
            }
			if (!IsInstanceSpawned && Reference != null) {
				// disablePrefab is true exactly in play mode.
				InstanceObject = GetPrefabCacheByIdOrInstantiate (this, transform, Application.isPlaying);
			}

			if (!IsInstanceSpawned) {
				return;
			}
			var needSleep = false;
			// A ParkingPlacePrefabReference always gets live physics, whatever IncludeColliders
			// says.
			if (IncludeColliders || this is ParkingPlacePrefabReference)
			{
				needSleep = true;
				var cols = InstanceColliders;
				foreach (var col in cols)
				{
					col.enabled = true;
				}
				var rbs = InstanceRigidbody;
				foreach (var rb in rbs)
				{
					rb.isKinematic = false;
				}
			}
			else
			{
				var cols = InstanceColliders;
				foreach (var col in cols)
				{
					col.enabled = false;
				}
				var rbs = InstanceRigidbody;
				foreach (var rb in rbs)
				{
					rb.isKinematic = true;
				}
			}
			// Activation follows the physics settings, and Sleep follows activation.
			InstanceObject.SetActive(true);
			if (needSleep)
			{
				Sleep();
			}
		}

		public virtual float CalculateActivateRadius() {
			var resLink = ReferenceObject.GetComponent<PrefabManagement.ResourceLink>();
			var size = Vector3.zero;
			if (resLink == null) {
				var bounds = HelperFunctions.GetLocalBounds(ReferenceObject.transform, true, true, false);
				size = bounds.size;
			} else {
				size = HelperFunctions.GetLocalBounds (
					Resources.Load<Transform> (resLink.Path), true, true, false
				).size;
			}
			// Half the diagonal of the local bounds. For example, size (4, 2, 4) has magnitude 6,
			// giving 3.
			return size.magnitude / 2f;
		}

		public virtual void DestroyPrefab () {
			if (IsInstanceSpawned) {
				// In play mode Destroy is deferred and the field is left set. The edit-mode branch
				// destroys at once and clears it.
				if (Application.isPlaying) {
					Destroy (Instance);
				} else {
					DestroyImmediate (Instance);
					InstanceObject = null;
				}
			}
		}
	}
}
