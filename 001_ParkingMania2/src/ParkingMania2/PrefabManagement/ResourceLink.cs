/*
 * Marks a prefab with a Resources path; ResourceManager loads and instantiates that asset in place
 * of the prefab. The derived class adds type tags that HasType matches by exact string.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Visualization;
using UnityEngine;

namespace ParkingMania2.PrefabManagement
{
    [DisallowMultipleComponent]
    public class ResourceLink : MonoBehaviour
    {
        #region Inspector fields

        [ResourcePath]
        [SerializeField]
        private string _path;

        #endregion

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
    }

    public class ResourceLinkWithTypes : ResourceLink
    {
        #region Inspector fields

        [SerializeField]
        private List<string> _typesList = new List<string>();

        #endregion

        public bool HasType(string type)
        {
            return _typesList.Contains(type);
        }
    }
}
