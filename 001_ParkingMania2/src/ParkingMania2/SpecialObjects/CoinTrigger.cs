/*
 * Places a money pickup that pays the player's vehicle on contact. In a campaign mission, the
 * mission's CoinTaken map stores the player's TotalGameTime under the coin's key, which is its
 * parent's name when it has a parent. Start hides the coin and skips its map marker while that
 * entry is less than 300 old, and OnTriggerEnter pays the award, writes the entry and destroys the
 * coin.
 */
using System.Collections.Generic;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.MissionLogic;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.UGUI.World;
using UnityEngine;

namespace ParkingMania2.SpecialObjects
{
    public class CoinTrigger : MonoBehaviour
    {
        /// <summary>
        /// OnTriggerEnter removes the map marker only while this is set; Start clears it when it
        /// hides the coin.
        /// </summary>
        protected bool _markerAdded = true;

        private void Start()
        {
            Player player = EntityContainer.Instance.GetModelById<Player>("Player");
            if (player == null)
                return;

            _markerAdded = true;
            if (GameEngine.Instance.LevelLogic != null)
            {
                ICampaignMission campaignMission = GameEngine.Instance.LevelLogic.CurrentCampaignMission;
                if (campaignMission != null)
                {
                    // OnTriggerEnter builds the same key, and the two must match for the hide
                    // delay to work.
                    string key = gameObject.transform.parent != null ? gameObject.transform.parent.name : gameObject.name;
                    double takenTime;
                    if (campaignMission.CoinTaken != null && campaignMission.CoinTaken.TryGetValue(key, out takenTime))
                    {
                        // Taken at 1000 and checked at 1200 gives 200, so the coin stays hidden;
                        // at 1300 the difference is 300 and it shows again.
                        if (player.TotalGameTime - takenTime < 300.0)
                        {
                            gameObject.SetActive(false);
                            _markerAdded = false;
                        }
                    }
                }
            }

            if (_markerAdded)
                WorldMapRender.Instance.AddMarker(gameObject, "Coin");
        }

        private void OnTriggerEnter(Collider other)
        {
            Player player = EntityContainer.Instance.GetModelById<Player>("Player");
            if (player == null)
                return;
            
            // Only the current player vehicle's rigidbody collects the coin; any other collider is
            // ignored.
            if (other == null || other.attachedRigidbody == null || WorldContainer.Instance.CurrentPlayerVehicle == null ||
                other.attachedRigidbody != WorldContainer.Instance.CurrentPlayerVehicle.VehiclePhysics.Rigidbody)
            {
                return;
            }

            if (_markerAdded)
                WorldMapRender.Instance.RemoveMarker(gameObject);

            ItemsAward award = new ItemsAward
                (
		            AwardType.CoinTrigger, null, new List<ItemQuantity>
                    {
		                new ItemQuantity(ItemType.Money, (long)ConfigHelper.LastSuccessConfig.GlobalVariables.CoinReward)
		            }
                );
            // The money award is wrapped first in LuxuryItemsAward and then in RoundedItemsAward
            // before the player receives it.
            award = new LuxuryItemsAward(award);
            award = new RoundedItemsAward(award);
            player.AddAward(award);

            GameEngine.Instance.SoundManager.PlaySound("Balloon");

            if (GameEngine.Instance.LevelLogic != null)
            {
                ICampaignMission campaignMission = GameEngine.Instance.LevelLogic.CurrentCampaignMission;
                if (campaignMission != null && campaignMission.CoinTaken != null)
                {
                    string key = gameObject.transform.parent != null ? gameObject.transform.parent.name : gameObject.name;
                    campaignMission.CoinTaken[key] = player.TotalGameTime;
                }
            }

            Destroy(gameObject);
        }
    }
}
