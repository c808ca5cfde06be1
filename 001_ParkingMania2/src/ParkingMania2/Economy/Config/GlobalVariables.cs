/*
 * Holds economy settings that FullSerializer loads as raw strings, and turns them into numbers,
 * expression text or item rewards when a property is read. Plain numeric fields go through
 * ParseHelper. Period and count fields are evaluated as arithmetic by ExpressionParser on every
 * read, so nothing is cached and a malformed value only fails when it is read. Reward fields hold
 * a JSON map from ItemType to expression text, with a built-in default map used when the field is
 * empty or fails to deserialize. The results are built through ItemQuantityFabric.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Missions.Generation;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Economy.Store;
using UnityEngine;

namespace ParkingMania2.Economy.Config
{
    /// <summary>
    /// FullSerializer reads and writes the public fields by name, so each field name is the key
    /// expected in the config data.
    /// </summary>
    [fsObject]
    public struct GlobalVariables
    {
        public string wo_expire_time;
        public string star_max_count;
        public string garbage_max_count;
        public string exploration_max_star_count;
        public string upgrade_luxury_expr;
        public string upgrade_cost_expr;
        public string upgrade_cards_expr;
        public string mission_experience_expr;
        public string mission_money_expr;
        public string experience_round;
        public string money_round;
        public string store_card_update_time_expr;
        public string suitcase_next_card_cost_expr;
        public string freeride_pack_mission_count;
        public string freeride_pack_period;
        public string freeride_pack_required_missions;
        public string freeride_pack_suitcase_id;
        public string campaign_pack_suitcase_id;
        public string daily_mission_period;
        public string fortune_wheel_period;
        public string fortune_wheel_max_count;
        public string environment_time_factor;
        public string upgrade_category_probability_expr;
        public string visual_upgrade_probability_expr;
        public string long_inactivity_time_expr;
        public string parking_delay;
        public string all_card_probabilities;
        public string resource_card_probabilities;
        public string upgrade_list_probabilities;
        public string rate_me_expr;
        public string interstitial_ad_expr;
        public string mission_time_to_gems_expr;
        public string gem_to_coin_conversion;
        public string watch_ad_after_wheel_reward;
        public string inactive_reward;
        public string coin_reward;
        public string parking_reward;
        public string green_light_reward;
        public string new_player_reward;
        /// <summary>
        /// This is static and excluded from serialization, so every copy of the struct shares one
        /// context. NewPlayerReward evaluates against it and only seeds variables that are missing,
        /// so values added elsewhere are kept.
        /// </summary>
        [fsIgnore]
        public static ParserContext ParserContext = new ParserContext();
#pragma warning disable
        /// <summary>
        /// Each read parses the string again.
        /// </summary>
        public float WorldObjectExpireTime { get { return ParseHelper.ParseFloat(this.wo_expire_time); } }
        public int StarMaxCount { get { return ParseHelper.ParseInt(this.star_max_count); } }
        public int GarbageMaxCount { get { return ParseHelper.ParseInt(this.garbage_max_count); } }
        public int ExplorationMaxStarCount { get { return ParseHelper.ParseInt(this.exploration_max_star_count); } }
        public string UpgradeLuxuryExpression { get { return this.upgrade_luxury_expr; } }
        public string UpgradeCostExpression { get { return this.upgrade_cost_expr; } }
        public string UpgradeCardsExpression { get { return this.upgrade_cards_expr; } }
        public string MissionExperienceExpression { get { return this.mission_experience_expr; } }
        public string MissionMoneyExpression { get { return this.mission_money_expr; } }
        public string ExperienceRoundExpression { get { return this.experience_round; } }
        public string MoneyRoundExpression { get { return this.money_round; } }

        public string StoreCardUpdatePeriodExpression
        {
            // When the setting is empty, the fallback text 24*60*60 is returned. It is returned as
            // text rather than evaluated, and would evaluate to 86400.
            get { return !string.IsNullOrEmpty(store_card_update_time_expr) ? store_card_update_time_expr : "24*60*60"; }
        }

        public string UpgradeCategoryProbabilityExpression { get { return this.upgrade_category_probability_expr; } }
        public string VisualUpgradeProbabilityExpression { get { return visual_upgrade_probability_expr; } }
        public string LongInactivityTimeExpression { get { return long_inactivity_time_expr; } }

        public float FreeridePackPeriod
        {
            get
            {
                // No context is passed, so the expression is parsed without any variables added
                // here. Each read parses and evaluates it again.
                return ExpressionParser.ParseArithmetic(freeride_pack_period)
                    .Evaluate();
            }
        }
        public int FreeridePackMissionCount { get { return ParseHelper.ParseInt(freeride_pack_mission_count); } }
        public int FreeridePackRequiredMissions { get { return ParseHelper.ParseInt(freeride_pack_required_missions); } }
        public string FreeridePackSuitcaseId { get { return freeride_pack_suitcase_id; } }
        public string CampaignPackSuitcaseId { get { return campaign_pack_suitcase_id; } }

        public string MissionTimeToGemsExpression
        {
            get { return mission_time_to_gems_expr; }
        }

        public string SuitcaseNextCardCostExpression
        {
            get
            {
                // The default uses ';' as the argument separator. For example, 5 opened cards and
                // 3 free cards gives max(0;3)*2 = 6, and 1 opened card gives max(0;-1)*2 = 0.
                return string.IsNullOrEmpty(suitcase_next_card_cost_expr) ?
                    "max(0; opened_card_count - free_card_count + 1)*2"
                    : suitcase_next_card_cost_expr;
            }
        }

        public float DailyMissionPeriod
        {
            get
            {
                return ExpressionParser.ParseArithmetic(daily_mission_period)
                    .Evaluate();
            }
        }

        public float FortuneWheelPeriod
        {
            get
            {
                return ExpressionParser.ParseArithmetic(fortune_wheel_period)
                    .Evaluate();
            }
        }

        public long FortuneWheelMaxCount
        {
            get
            {
                // The cast truncates the float toward zero, so 3.9 becomes 3.
                return (long)ExpressionParser.ParseArithmetic(fortune_wheel_max_count)
                    .Evaluate();
            }
        }

        public float EnvironmentTimeFactor { get { return ParseHelper.ParseFloat(environment_time_factor); } }
        /// <summary>
        /// This reads the property rather than the field, so it evaluates the same text that
        /// LongInactivityTimeExpression exposes.
        /// </summary>
        public float LongInactivityTime { get { return ExpressionParser.ParseArithmetic(this.LongInactivityTimeExpression).Evaluate(); } }
        public float ParkingDelay { get { return ParseHelper.ParseFloat(this.parking_delay); } }
        public int CoinReward { get { return ParseHelper.ParseInt(this.coin_reward); } }

        public int ParkingReward
        {
            get { return ParseHelper.ParseInt(this.parking_reward); }
        }

        public int GreenLightReward
        {
            get { return ParseHelper.ParseInt(this.green_light_reward); }
        }
#pragma warning restore
        /// <summary>
        /// Builds a single reward from whichever entry First() returns in the configured map, or
        /// Money from the default map. Any unclaimed earlier reward of the same type in oldRewards
        /// is folded into the result. Returns null if evaluation throws.
        /// </summary>
        public ItemQuantity GetInactiveReward(
            TimeSpan inactiveDeltaTime,
            Dictionary<ItemType, ItemQuantity> oldRewards)
        {
            var rewards = new Dictionary<ItemType, string>();
            if (string.IsNullOrEmpty(this.inactive_reward) ||
                !JsonSerializer.TryDeserialize(inactive_reward, ref rewards))
            {
                rewards.Add(ItemType.Money, "min(1000;(level*10+40)*floor(inactive_days) + not_applied_reward)");
            }
            ItemQuantity oldReward;
            // If the type is absent, TryGetValue leaves oldReward null.
            oldRewards.TryGetValue(rewards.First().Key, out oldReward);
            var parserContext = new ParserContext();
            // TotalDays is fractional, and the default expression floors it. If level resolves to
            // 5, 2.7 days with nothing carried over gives min(1000;90*2+0) = 180.
            parserContext.AddConstant("inactive_days", (float)inactiveDeltaTime.TotalDays);

            if (oldReward != null)
            {
                parserContext.AddConstant("not_applied_reward", (float)oldReward.Quantity);
                // This removes the entry from the caller's dictionary, because its quantity is now
                // included in the new reward.
                oldRewards.Remove(oldReward.ItemType);
            }
            else
            {
                parserContext.AddConstant("not_applied_reward", 0);
            }
            try
            {
                return ItemQuantityFabric.GetItemQuantity<ItemQuantity>(rewards.First()
                    .Key,
                    (long)ExpressionParser.ParseArithmetic(rewards.First().Value, parserContext)
                        .Evaluate());
            }
            catch (Exception e)
            {
                // The removed old reward is put back so that a failed evaluation does not lose it.
                if (oldReward != null)
                {
                    oldRewards.Add(oldReward.ItemType, oldReward);
                }
                TorralioLogger.Exception(e);
            }
            // Callers must handle a null result when evaluation fails.
            return null;
        }
#pragma warning disable
        public string AllCardProbabilities { get { return this.all_card_probabilities; } }
        public string ResourceCardProbabilities { get { return this.resource_card_probabilities; } }

        /// <summary>
        /// Evaluates every entry of the new-player reward map against the shared static
        /// ParserContext, giving one ItemQuantity per entry.
        /// </summary>
        public IEnumerable<ItemQuantity> NewPlayerReward
        {
            get
            {
                Dictionary<ItemType, string> rewards = new Dictionary<ItemType, string>();
                if (string.IsNullOrEmpty(new_player_reward) ||
                    !JsonSerializer.TryDeserialize(new_player_reward, ref rewards))
                {
                    rewards.Add(ItemType.Money, "867725562");
                    rewards.Add(ItemType.Crystal, "867725562 + max(0;old_crystal_count-0)");
                    rewards.Add(ItemType.RepairSmall, "5");
                }
                // These variables get 0 only when absent, so a value already set on the shared
                // context takes precedence.
                if (!ParserContext.Context.ContainsKey("real_money_spent"))
                {
                    ParserContext.AddConstant("real_money_spent", 0);
                }
                if (!ParserContext.Context.ContainsKey("old_crystal_count"))
                {
                    ParserContext.AddConstant("old_crystal_count", 0);
                }
                try
                {
                    // Select is lazy, and ToList forces every expression to be evaluated inside
                    // the try. Without it, parse errors would surface later, when the caller
                    // enumerates, and escape the catch.
                    var rew = rewards.Select(
                        pair => ItemQuantityFabric.GetItemQuantity<ItemQuantity>(
                            pair.Key,
                            (long) ExpressionParser.ParseArithmetic(pair.Value, ParserContext)
                                .Evaluate()
                            )).ToList();
                    return rew;

                }
                catch (Exception e)
                {
                    TorralioLogger.Exception(e);
                    // These fixed amounts are the default map's values with old_crystal_count at
                    // 0, and the map is replaced as a whole. One bad expression therefore discards
                    // every configured entry, not just the failing one.
                    return new List<ItemQuantity>()
                    {
                        ItemQuantityFabric.GetItemQuantity<ItemQuantity>(ItemType.Money, 867725562),
                        ItemQuantityFabric.GetItemQuantity<ItemQuantity>(ItemType.Crystal, 867725562),
                        ItemQuantityFabric.GetItemQuantity<ItemQuantity>(ItemType.RepairSmall, 5),
                    };
                }
                
            }
        }

        public List<float> UpgradeListProbabilities
        {
            get
            {
                // An empty setting gives an empty list, not null, so callers can iterate it
                // without checking.
                if (string.IsNullOrEmpty(upgrade_list_probabilities))
                {
                    return new List<float>();
                }
                // RemoveEmptyEntries drops empty pieces, so "0.5,,0.5" yields two values rather
                // than failing on an empty one.
                return ParseHelper.ParseFloatList(upgrade_list_probabilities.Split(new char[] { ',' },
                    StringSplitOptions.RemoveEmptyEntries));
            }
        }

        public string RateMeExpr { get { return this.rate_me_expr; } }
        public string InterstitialAdExpression { get { return this.interstitial_ad_expr; } }

        /// <summary>
        /// The evaluated float is truncated to a long, so a fractional rate loses its fraction.
        /// </summary>
        public long GemToCoinConversion
        {
            get
            {
                return (long)ExpressionParser.ParseArithmetic(gem_to_coin_conversion).Evaluate();
            }
        }

        public ItemQuantity WatchAdAfterWheelReward
        {
            get
            {
                var rewards = new Dictionary<ItemType, string>();
                if (string.IsNullOrEmpty(this.watch_ad_after_wheel_reward) ||
                    !JsonSerializer.TryDeserialize(watch_ad_after_wheel_reward, ref rewards))
                {
                    // Default crystals grow by one every five levels. Level 12 gives 1+floor(2.4)
                    // = 3.
                    rewards.Add(ItemType.Crystal, "1 + floor(level/5)");
                }

                // Unlike GetInactiveReward, there is no try/catch here, so a parse or evaluation
                // error propagates to the caller. No context is passed, so any variable must come
                // from the parser itself.
                return ItemQuantityFabric.GetItemQuantity<ItemQuantity>(rewards.First()
                    .Key,
                    (long) ExpressionParser.ParseArithmetic(rewards.First().Value)
                        .Evaluate());
            }
        }
#pragma warning restore
    }
}
