/*
 * Holds one freeride mission slot row as deserialized text and turns each column into a typed
 * value on demand through ParseHelper or ExpressionParser. Nothing is cached, so a bad value only
 * shows up when the property that reads it is used. CreateSlot uses the parsed mission type to
 * choose which mission slot class to build and passes that slot only the slot id.
 */
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Missions.Generation;

namespace ParkingMania2.Economy.Config
{
    /// <summary>
    /// One freeride mission slot row. Values stay as text and are parsed on every read.
    /// </summary>
    [fsObject]
    public struct SlotInfo
    {
        /// <summary>
        /// FullSerializer fills these public fields by name, so each name must match its key in the
        /// data.
        /// </summary>
        public string slot_id;
        public string mission_type;
        public string start_parkings;
        public string destination_parkings;
        public string offset;
        public string vehicle_kind;
        public string delay_min;
        public string delay_max;
        public string mission_expire_time;
        public string money_expression;
        public string exp_expression;
        public string time_expression;
        public string min_cargo_count;
        public string max_cargo_count;
        public string max_price;
        public string max_client_count;
        public string pizza_sell_price;
        public string time_per_client;
        public string pizza_bonus;
        public string min_delivery_radius_sqr;
        public string player_level;
        public string suitcase_id;
#pragma warning disable
        public string SlotId { get { return this.slot_id; } }

        public FreerideMissionType MissionType
        {
            // None is passed as the fallback value, and a result of None reaches the default
            // branch of CreateSlot, which yields no slot.
            get { return ParseHelper.ParseEnumValue(this.mission_type, FreerideMissionType.None); }
        }

        public VehicleKind VehicleKind { get { return ParseHelper.ParseVehicleKind(this.vehicle_kind); } }
        /// <summary>
        /// Each read builds a fresh list from the stored string, so changing the returned list
        /// never alters the row.
        /// </summary>
        public List<string> StartParkingsIds { get { return ParseHelper.ParseIdList(this.start_parkings); } }
        public List<string> DestinationParkingsIds { get { return ParseHelper.ParseIdList(this.destination_parkings); } }
        public float Offset { get { return ParseHelper.ParseFloat(this.offset); } }
        public float MinDelay { get { return ParseHelper.ParseFloat(this.delay_min); } }
        public float MaxDelay { get { return ParseHelper.ParseFloat(this.delay_max); } }
        public float MissionExpireTime { get { return ParseHelper.ParseFloat(this.mission_expire_time); } }
        /// <summary>
        /// The money, experience and time formulas are handed out as raw text, and the caller
        /// evaluates them.
        /// </summary>
        public string MoneyExpression { get { return this.money_expression; } }
        public string ExperienceExpression { get { return this.exp_expression; } }
        public string TimeLimitExpression { get { return this.time_expression; } }

        public int PlayerLevel
        {
            get { return ParseHelper.ParseInt(player_level); }
        }

        public int SuitcaseConfigurationId
        {
            get { return ParseHelper.ParseInt(this.suitcase_id); }
        }

        /// <summary>
        /// The minimum may be a formula, while the maximum must be a plain integer.
        /// </summary>
        public int MinCargoCount { get { return (int)ExpressionParser.ParseArithmetic(min_cargo_count).Evaluate(); } }
        public int MaxCargoCount { get { return ParseHelper.ParseInt(max_cargo_count); } }
        /// <summary>
        /// MaxPrice and MaxClientCount are also evaluated as formulas on every read. The client
        /// count is truncated the same way as MinCargoCount.
        /// </summary>
        public float MaxPrice { get { return (float)ExpressionParser.ParseArithmetic(max_price).Evaluate(); } }
        public int MaxClientCount { get { return (int)ExpressionParser.ParseArithmetic(max_client_count).Evaluate(); } }
        public int PizzaSellPrice { get { return ParseHelper.ParseInt(pizza_sell_price); } }
        public float TimePerClient { get { return ParseHelper.ParseFloat(time_per_client); } }
        public int PizzaBonus { get { return ParseHelper.ParseInt(pizza_bonus); } }
        public float MinDeliveryRadiusSqr { get { return ParseHelper.ParseFloat(this.min_delivery_radius_sqr); } }
#pragma warning restore

        #region Public methods

        /// <summary>
        /// Builds an empty slot of the matching class that carries only the slot id. None or any
        /// unhandled mission type yields null, so callers have to check the result.
        /// </summary>
        public AbstractMissionSlot CreateSlot()
        {

            // MissionType parses mission_type again on every call to CreateSlot.
            switch (this.MissionType)
            {
                case FreerideMissionType.Taxi:
                    return new TaxiMissionSlot
                    {
                        Id = this.SlotId
                    };
                case FreerideMissionType.Pickup:
                    return new PickupMissionSlot
                    {
                        Id = this.SlotId
                    };
                case FreerideMissionType.Pizza:
                    return new PizzaMissionSlot()
                    {
                        Id = this.SlotId
                    };
                case FreerideMissionType.Garbage:
                    return new GarbageMissionSlot()
                    {
                        Id = this.SlotId
                    };
                // Every other value, None included, lands here.
                default:
                    return null;
            }
        }


        #endregion
    }
}
