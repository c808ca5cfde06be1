/*
 * A PlayMaker action that adds or removes a world-map marker on a target object, or on each of its
 * direct children, and can also register the target for navigation with the level logic. All of
 * its work happens in OnEnter, which finishes at once.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.Engine;
using ParkingMania2.UGUI.World;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
    [HutongGames.PlayMaker.ActionCategory("PM2 Actions")]
    public class AddRemoveMarker : HutongGames.PlayMaker.FsmStateAction
    {
        [HutongGames.PlayMaker.RequiredField]
        public HutongGames.PlayMaker.FsmBool Add;

        public HutongGames.PlayMaker.FsmOwnerDefault Target;
        public HutongGames.PlayMaker.FsmBool AddToChilds;
        public HutongGames.PlayMaker.FsmBool AddNavigation;

        /// <summary>
        /// The enum name is the marker key, and its numeric value is the icon index passed to the
        /// map.
        /// </summary>
        public ParkingPlaceVisibility IconType = ParkingPlaceVisibility.ObjectTarget;

        public override void Reset()
        {
            Target = new HutongGames.PlayMaker.FsmOwnerDefault();
            Add = new HutongGames.PlayMaker.FsmBool();
            Add.UseVariable = false;
            Add.Value = true;
            AddToChilds = new HutongGames.PlayMaker.FsmBool();
            AddToChilds.UseVariable = false;
            AddToChilds.Value = false;
            AddNavigation = new HutongGames.PlayMaker.FsmBool();
            AddNavigation.UseVariable = false;
            AddNavigation.Value = false;        
        }

        public override void OnEnter()
        {
            var target = Fsm.GetOwnerDefaultTarget(Target).transform;
            // Enumerating a Transform yields its direct children only; in this mode the target
            // itself gets no marker.
            if (AddToChilds.Value)
            {
                foreach (Transform trans in target)
                {
                    AddOrRemoveMarker(trans);
                }
            }
            else
            {
                AddOrRemoveMarker(target);
            }

            Finish();
        }

        private void AddOrRemoveMarker(Transform target)
        {
            if (Add.Value)
            {
                if (AddNavigation.Value == false)
                {
                    WorldMapRender.Instance.AddMarker(target.gameObject, IconType.ToString(), (int)IconType);
                }
                else
                {
                    // With navigation, a level-logic target under the same name is added alongside
                    // the map marker.
                    WorldMapRender.Instance.AddMarker(target.gameObject, IconType.ToString(), (int)IconType);

                    GameEngine.Instance.LevelLogic.AddTarget(target, IconType.ToString(), false);
                }
            }
            else
            {
                // Removal clears the map marker only if one exists, but always asks the level
                // logic to drop the target, whether or not navigation was added.
                if (WorldMapRender.Instance.ContainsMarker(target.gameObject))
                {
                    WorldMapRender.Instance.RemoveMarker(target.gameObject);
                }

                GameEngine.Instance.LevelLogic.RemoveTarget(target);
            }
        }
    }
}
