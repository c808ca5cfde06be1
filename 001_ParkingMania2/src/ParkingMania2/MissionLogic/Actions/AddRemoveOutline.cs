/*
 * A PlayMaker action that gives each listed object a silhouette outline of the chosen colour and
 * visibility mode, or removes that outline, and then finishes at once.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Effects;
using UnityEngine;
using VisibiltyType = ParkingMania2.Effects.SilhouetteEffect.VisibiltyType;

namespace ParkingMania2.MissionLogic.Actions
{
    [HutongGames.PlayMaker.ActionCategory("PM2 Actions")]
    public class AddRemoveOutline : HutongGames.PlayMaker.FsmStateAction
    {
        public FsmGameObject[] Objects;
        public FsmColor Color;
        public FsmBool Add;

        public VisibiltyType Visibilty;

        public override void Reset()
        {
            Objects = new FsmGameObject[0];
            Color = new FsmColor();
            Add = new FsmBool();
            Add.Value = true;
            Visibilty = VisibiltyType.Blocked;
        }

        public override void OnEnter()
        {
            foreach (var obj in Objects)
            {
                if (Add.Value)
                {
                    // An existing silhouette component is reused if present, so running the action
                    // again only updates colour and visibility.
                    var comp = HelperFunctions.GetOrCreateComponent<SilhouetteEffect>(obj.Value);
                    comp.Color = Color.Value;
                    comp.Visibilty = Visibilty;
                }
                else
                {
                    var comp = obj.Value.GetComponent<SilhouetteEffect>();
                    if(comp != null)
                    {
                        // Objects without the component are skipped.
                        Object.Destroy(comp);
                    }
                }
            }

            Finish();
        }
    }
}
