using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ParkingMania2.UGUI.Extension
{
    /// <summary>
    /// Puts every Toggle below this object, inactive ones included, into this object's ToggleGroup.
    /// </summary>
    [RequireComponent(typeof(ToggleGroup))]
    public class ToggleGroupRoot : UIBehaviour 
    {
        private ToggleGroup _toogleGroup;

        private ToggleGroup ToggleGroup
        {
            get
            {
                if (!_toogleGroup)
                {
                    _toogleGroup = GetComponent<ToggleGroup>();
                }

                return _toogleGroup;
            }
        }

        #region lifecycle

        protected override void Awake()
        { 
            UpdateChilds();
        }

        /// <summary>
        /// Unity calls this only when direct children change, so toggles added deeper down join
        /// only on the next call.
        /// </summary>
        private void OnTransformChildrenChanged()
        { 
            UpdateChilds();
        }

        #endregion

        #region handle

        private void UpdateChilds()
        {
            Toggle[] toggles = GetComponentsInChildren<Toggle>(true);

            foreach (Toggle toggle in toggles)
            {
                toggle.group = ToggleGroup;
            }
        }

        #endregion
    }
}
