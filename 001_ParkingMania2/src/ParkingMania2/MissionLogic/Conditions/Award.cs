/*
 * A PlayMaker action that grants the player the given quantity of one item type as a script reward
 * and then finishes at once.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using ParkingMania2.Economy.Items;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Conditions
{
    [HutongGames.PlayMaker.ActionCategory("PM2 Actions")]
    public class Award : HutongGames.PlayMaker.FsmStateAction
    {
        public ItemType itemType;
        public FsmInt Quantity;

        public override void Reset()
        {
            itemType = ItemType.None;
            Quantity = new FsmInt();
        }

        public override void OnEnter()
        {
            const Economy.Award.AwardType awardType = Economy.Award.AwardType.ScriptReward;

            var items = new List<Economy.Items.ItemQuantity>();
            // Quantity is cast to uint for the item count.
            items.Add(
                new Economy.Items.ItemQuantity(
                    itemType, (uint) Quantity.Value));
            
            // As with the parking reward in AddRemoveCargo, the award is wrapped in the luxury and
            // rounded award types before it reaches the player.
            var itemsAward = new Economy.Award.ItemsAward(awardType, null, items, false);
            itemsAward = new Economy.Award.LuxuryItemsAward(itemsAward, false);
            itemsAward = new Economy.Award.RoundedItemsAward(itemsAward, false);
           
            Economy.PlayerManager.Instance.Player.AddAward(itemsAward);
            
            Finish();
        }
    }
}
