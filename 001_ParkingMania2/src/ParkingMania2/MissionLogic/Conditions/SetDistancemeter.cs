/*
 * Sets up the shared Distancemeter when the state is entered. It sets whether the meter is active,
 * the color-only flag and, when the component is enabled, the minimum and maximum distances. Then
 * it replaces, adds to and removes from the meter's targets, in that order. Each owner is turned
 * into a transform by a helper, which prefers the instance a visualizer points to.
 */
using HutongGames.PlayMaker;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.MissionLogic.Objects;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Conditions
{
    [ActionCategory("PM2 Conditions")]
    public class SetDistancemeter : FsmStateAction
    {
        [RequiredField]
        public FsmBool Enable;

        public FsmBool ColorOnly;

        public FsmFloat MinimumDistance;

        public FsmFloat MaximumDistance;

        public FsmOwnerDefault[] Targets;

        public FsmOwnerDefault[] AddTargets;

        public FsmOwnerDefault[] DeleteTargets;

        private Transform[] _targets;
        private Transform[] _addTargets;
        private Transform[] _deleteTargets;

        public override void Reset()
        {
            Targets = new FsmOwnerDefault[0];
            AddTargets = new FsmOwnerDefault[0];
            DeleteTargets = new FsmOwnerDefault[0];

            Enable = new FsmBool { UseVariable = false, Value = true };
            ColorOnly = new FsmBool { UseVariable = false, Value = false };
            // By default the distance range is 30 to 100, with the meter on and not color-only.
            MinimumDistance = new FsmFloat { UseVariable = false, Value = 30f };
            MaximumDistance = new FsmFloat { UseVariable = false, Value = 100f };
        }

        public override void OnEnter()
        {
            Distancemeter.Instance.gameObject.SetActive(Enable.Value);
            Distancemeter.Instance.ColorOnly = ColorOnly.Value;

            // Turning the GameObject on or off does not change the component's enabled flag. The
            // range is applied only when that flag is already set.
            if (Distancemeter.Instance.enabled)
            {
                Distancemeter.Instance.MaxDistance = MaximumDistance.Value;
                Distancemeter.Instance.MinDistance = MinimumDistance.Value;
            }

            // Targets are set first, then added, then removed, so a list given here can be changed
            // by the add and remove lists in the same call.
            if (FsmOwnersToTransforms(Targets, out _targets))
            {
                Distancemeter.Instance.SetTargets(_targets);
            }

            if (FsmOwnersToTransforms(AddTargets, out _addTargets))
            {
                Distancemeter.Instance.AddTargets(_addTargets);
            }

            if (FsmOwnersToTransforms(DeleteTargets, out _deleteTargets))
            {
                Distancemeter.Instance.RemoveTargets(_deleteTargets);
            }

            Finish();
        }

        /// <summary>
        /// For a null or empty list, it returns false with an empty array, and the caller then
        /// skips the meter call.
        /// </summary>
        private bool FsmOwnersToTransforms(FsmOwnerDefault[] owners, out Transform[] transforms)
        {
            transforms = new Transform[0];

            if (owners == null || owners.Length == 0)
            {
                return false;
            }

            transforms = new Transform[owners.Length];
            
            for (int i = 0; i < owners.Length; i++)
            {
                GameObject obj = Fsm.GetOwnerDefaultTarget(owners[i]);

                BaseVisualizer visualizer = obj.GetComponent<BaseVisualizer>();

                // For a visualizer, the meter follows the object the visualizer's Instance points
                // to, not the visualizer itself.
                if (visualizer != null)
                {
                    transforms[i] = visualizer.Instance.transform;
                    continue;
                }

                transforms[i] = obj.transform;
            }

            return true;
        }
    }
}
