/*
 * A PlayMaker action that attaches a copy of a raycast-shadow prefab to a target object, or
 * destroys the copies found under it by matching the prefab's name, and then finishes at once.
 */
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.SpecialObjects;
using UnityEngine;
using HutongGames.PlayMaker;

namespace ParkingMania2.MissionLogic.Actions
{
    [ActionCategory("PM2 Actions")]
    public class AddRemoveRaycastShadow : HutongGames.PlayMaker.FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(RaycastShadow))]
        public FsmGameObject ShadowPrefab;

        [RequiredField]
        public FsmGameObject TargetObject;

        [RequiredField]
        public FsmBool Add;

        public override void Reset()
        {
            TargetObject = new FsmGameObject();
            TargetObject.UseVariable = false;
            TargetObject.Value = null;
            ShadowPrefab = new FsmGameObject();
            ShadowPrefab.UseVariable = false;
            ShadowPrefab.Value = null;
            Add = new FsmBool();
            Add.UseVariable = false;
            Add.Value = true;
        }

        public override void OnEnter()
        {
            if (Add.Value)
            {
                var bv = TargetObject.Value.GetComponent<BaseVisualizer>();
                Transform target;

                // For a visualizer, the shadow goes under the spawned instance rather than under
                // the visualizer object itself.
                if (bv != null)
                {
                    target = bv.Instance.transform;
                }
                else
                {
                    target = TargetObject.Value.transform;
                }

                var shadow = Object.Instantiate(ShadowPrefab.Value) as GameObject;
                // Renaming to the prefab name drops the suffix Unity adds to clones, which is what
                // lets the removal branch find the copy by name.
                shadow.name = ShadowPrefab.Value.name;
                // Assigning parent this way keeps the world position the shadow got when
                // instantiated.
                shadow.transform.parent = target;
            }
            else
            {
                // GetComponentsInChildren without arguments searches the target and everything
                // under it but skips inactive objects.
                var shadows = TargetObject.Value.transform.GetComponentsInChildren<RaycastShadow>();
                for (int i = 0; i < shadows.Length; i++)
                {
                    if (shadows[i].name == ShadowPrefab.Value.name)
                    {
                        Object.Destroy(shadows[i].gameObject);
                    }
                }
            }

            Finish();
        }
    }
}
