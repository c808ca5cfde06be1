using HutongGames.PlayMaker;

using UnityEngine;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace ParkingMania2.MissionLogic.Actions
{
    /// <summary>
    /// PlayMaker action that shows or hides every GameObject in an array variable.
    /// </summary>
    [ActionCategory("PM2 Actions")]
    public class ActivateParkings : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Array to iterate through.")]
        public FsmArray array;

        [RequiredField]
        [Tooltip("Check to activate, uncheck to deactivate Game Object.")]
        public FsmBool activate;

        /// <summary>
        /// Only the array is cleared, and activate keeps its value.
        /// </summary>
        public override void Reset()
        {
            array = null;
        }

        public override void OnEnter()
        {
            // sanity check
            if (array == null)
            {
                return;
            }

            // dive into array
            foreach (object entry in array.Values)
            {
                // The cast throws InvalidCastException for any element that is not a GameObject,
                // so the array must hold only GameObjects.
                GameObject target = (GameObject)entry;
                target.gameObject.SetActive(activate.Value);
            }

            Finish();
        }
    }
}
