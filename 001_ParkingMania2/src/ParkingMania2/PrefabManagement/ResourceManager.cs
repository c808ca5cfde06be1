/*
 * Creates GameObject instances and redirects prefabs that carry a ResourceLink to the asset at the
 * link's Resources path. Callers use the lazily created Instance. The GameObject overloads look up
 * and cache each prefab's link, load the linked asset, and fall back to copying the given object
 * when there is no link or the path loads nothing. Every route ends in InstantiateGameObject,
 * which picks the Object.Instantiate overload that matches the arguments supplied.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ParkingMania2.PrefabManagement
{
    public class ResourceManager 
    {
        #region Singleton implementation

        private static ResourceManager _instance;

        public static ResourceManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ResourceManager();
                return _instance;
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Caches only links that were found, so a prefab without a ResourceLink repeats
        /// GetComponent on every call; entries are never removed.
        /// </summary>
        private Dictionary<GameObject, ResourceLink> _links = new Dictionary<GameObject, ResourceLink>();
        private Dictionary<string, int> _linksCount = new Dictionary<string, int>();
        private Dictionary<GameObject, string> _instances = new Dictionary<GameObject, string>();

        #endregion

        #region Public methods

        /// <summary>
        /// Loads the asset by path on every call and returns null when no GameObject exists at that
        /// path; position and rotation only take effect when both are given.
        /// </summary>
        public GameObject Instantiate(string resourceName, bool disablePrefab = false, Vector3? position = null,
            Quaternion? rotation = null,
            Transform parent = null)
        {
            var res = Resources.Load<GameObject>(resourceName);

            if (res == null)
            {
                return null;
            }

            var instance = InstantiateGameObject(res, position, rotation, parent);
            res = null;
            return instance;
        }

        /// <summary>
        /// Tries the cached or looked-up ResourceLink first; with no link, or when its path loads
        /// nothing, the given object itself is instantiated.
        /// </summary>
        public GameObject Instantiate(GameObject go, bool disablePrefab = false, Vector3? position = null,
            Quaternion? rotation = null,
            Transform parent = null)
        {
            ResourceLink link;
            if (!_links.TryGetValue(go, out link))
            {
                link = go.GetComponent<ResourceLink>();
                if (link != null)
                {
                    _links.Add(go, link);
                }
            }

            if (link == null) //probably  not part of resource system
            {
                // This fallback fills in Vector3.zero and Quaternion.identity, so with a parent
                // the copy is placed at the world origin instead of keeping its local offset,
                // unlike the path branch, which passes null values through.
                return InstantiateGameObject(go, position ?? Vector3.zero, rotation ?? Quaternion.identity, parent);
            }

            var instance = Instantiate(link.Path, disablePrefab, position, rotation, parent);
            if (instance == null)
            {
                // Warns before falling back, with the prefab as the context object.
                TorralioLogger.Warn("Resource manager: invalid prefab path in ResourceLink - " + go.name, go);
                return InstantiateGameObject(go, position ?? Vector3.zero, rotation ?? Quaternion.identity, parent);;
            }

            return instance;
        }

        /// <summary>
        /// Forwards explicit position and rotation, so the linked asset is placed at the given
        /// pose.
        /// </summary>
        public GameObject Instantiate(GameObject go, Vector3 position, Quaternion rotation, Transform parent = null,
            bool disablePrefab = false)
        {
            go = Instantiate(go, disablePrefab, position, rotation, parent);
            return go;
        }

        /// <summary>
        /// Returns null if the created object has no component of type T.
        /// </summary>
        public T Instantiate<T>(GameObject go) where T : Component
        {
            return Instantiate(go).GetComponent<T>();
        }

        public T Instantiate<T>(GameObject go, Vector3 position, Quaternion rotation) where T : Component
        {
            return Instantiate(go, position, rotation).GetComponent<T>();
        }

        public T Instantiate<T>(GameObject go, Vector3 position, Quaternion rotation, Transform parentTransform)
            where T : Component
        {
            return Instantiate(go, position, rotation, parentTransform).GetComponent<T>();
        }

        public void LogResourceStats()
        {
            StringBuilder statsStr = new StringBuilder();
            foreach (var key in _linksCount.Keys)
            {
                statsStr.AppendLine("Resource: " + key + " | Links count: " + _linksCount[key]);
            }

            TorralioLogger.Log(statsStr);
        }

        /// <summary>
        /// Returns null for null input; for a linked object it returns the loaded asset, which is
        /// null when the path loads nothing; otherwise it returns the object itself.
        /// </summary>
        public static GameObject GetPrefab(GameObject go)
        {
            if (go == null)
                return go;
            var prefab = go;
            var resourceLink = prefab.GetComponent<ResourceLink>();
            if (resourceLink != null)
            {
                prefab = Resources.Load<GameObject>(resourceLink.Path);
            }

            return prefab;
        }

        /// <summary>
        /// Position and rotation are only applied together: a position without a rotation falls
        /// through to the parent-only or plain branch and is ignored.
        /// </summary>
        private static GameObject InstantiateGameObject(GameObject res, Vector3? position, Quaternion? rotation,
            Transform parent)
        {
            GameObject igo;
            if (position != null && rotation != null && parent != null)
            {
                igo = Object.Instantiate(res, position.Value, rotation.Value, parent);
            }
            else if (position != null && rotation != null)
            {
                igo = Object.Instantiate(res, position.Value, rotation.Value);
            }
            else if (parent != null)
            {
                igo = Object.Instantiate(res, parent);
            }
            else
            {
                igo = Object.Instantiate(res);
            }

            return igo;
        }

        #endregion
    }
}
