/*
 * Applies a loaded economy configuration to the current player and defines the string-backed
 * records that the configuration rows are read into. Apply gives the config a fresh ItemManager
 * and CardGenerator, finishes in-progress missions, notifies before-apply listeners, uninitializes
 * the player, applies the config, records it as LastSuccessConfig, reinitializes the player and
 * then notifies applied listeners, and that order is the contract listeners rely on. The record
 * structs and classes keep every field as raw text and parse it through ParseHelper on each
 * property read, so repeated reads re-parse and missing values take ParseHelper's result or the
 * fallback passed in. Several records also build runtime objects: missions, vehicle sale data,
 * upgrades, parking places, world award holders and circular areas.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Missions.Generation;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign;
using UnityEngine;
using Vector3 = ParkingMania2.Geometry.Primitives.Vector3g;

namespace ParkingMania2.Economy.Config
{
    public static partial class ConfigHelper
    {
        /// <summary>
        /// Backing CustomEvent instances for the two public events; the event accessors below only
        /// forward add and remove to them, so subscribers are stored here and not in a
        /// compiler-generated delegate field.
        /// </summary>
        private static readonly CustomEvent<Player, Config> _configApplied = new CustomEvent<Player, Config>();
        private static readonly CustomEvent<Player, Config> _configBeforeApply = new CustomEvent<Player, Config>();

        /// <summary>
        /// Assigned only after player.ApplyConfig returns, so it is not updated if that call
        /// throws; until a config has been stored it holds null, which is what ConfigBeforeApply
        /// listeners receive on a first apply.
        /// </summary>
        public static Config LastSuccessConfig;

        /// <summary>
        /// Raised after the player has been reinitialized, with LastSuccessConfig already pointing
        /// at the newly applied config.
        /// </summary>
        public static event Action<Player, Config> ConfigApplied
        {
            add { _configApplied.AddListner(value); }
            remove { _configApplied.RemoveListner(value); }
        }

        /// <summary>
        /// Raised while the player is still initialized with the previous state; the Config
        /// argument is the previously applied config, not the incoming one.
        /// </summary>
        public static event Action<Player, Config> ConfigBeforeApply
        {
            add { _configBeforeApply.AddListner(value); }
            remove { _configBeforeApply.RemoveListner(value); }
        }

        /// <summary>
        /// Returns false only for a null config and does nothing else in that case; every other
        /// path returns true, and exceptions from any step propagate to the caller.
        /// </summary>
        public static bool Apply(Config config)
        {
            if (config == null)
            {
                return false;
            }

            // The config fills a fresh ItemManager and a fresh CardGenerator before the player is
            // touched, so the generator already holds the new data when it is attached to the
            // player.
            config.Update(new ItemManager());
            CardGenerator cardGenerator = new CardGenerator();
            config.Update(cardGenerator);
            Player player = PlayerManager.Instance.Player;
            // The card generator is replaced before InProgressMissionFinish and the before-apply
            // event run, so those steps already see the generator built from the incoming config.
            player.CardGenerator = cardGenerator;

            // Missions in progress are finished while the player is still initialized; doing this
            // after Uninitialize would run them against a torn-down player.
            InProgressMissionFinish(player);
            _configBeforeApply.Invoke(player, LastSuccessConfig);
            player.Uninitialize();

            // ApplyConfig runs between Uninitialize and Initialize so the player is rebuilt from
            // the new config rather than patched on top of live state.
            player.ApplyConfig(config);
            LastSuccessConfig = config;

            // Initialize runs only after LastSuccessConfig is set, and the applied event fires
            // last, so listeners see a fully initialized player.
            player.Initialize();
            _configApplied.Invoke(player, LastSuccessConfig);

            return true;
        }
    }

    /// <summary>
    /// Top-level header of a configuration: name, version, level-logic address and two
    /// support-screen flags, all parsed on read.
    /// </summary>
    public struct ConfigInfo
    {
        public string config_name;
        public string config_version;
        public string level_logic_link;
        public string hs_show_conversation;
        public string hs_show_faq;

        public string ConfigName
        {
            get { return config_name; }
        }

        public int ConfigVersion
        {
            // Parsed on every read; whatever ParseHelper returns for missing or non-numeric text
            // becomes the version.
            get { return ParseHelper.ParseInt(config_version); }
        }

        public string LevelLogicLink
        {
            // An empty or null level_logic_link falls back to a built-in default address, so
            // callers never get an empty link.
            get { return string.IsNullOrEmpty(level_logic_link) ? "https://assets.example/levellogic" : level_logic_link; }
        }

        public bool HelpshiftShowConversationEnabled
        {
            get { return ParseHelper.ParseBool(hs_show_conversation); }
        }

        public bool HelpshiftShowFAQEnabled
        {
            get { return ParseHelper.ParseBool(hs_show_faq); }
        }
    }

    /// <summary>
    /// Describes one selectable configuration by name, numeric id and download link; only the id is
    /// parsed, the name and link are returned as stored.
    /// </summary>
    public struct ConfigurationInfo
    {
        public string config_name;
        public string config_id;
        public string config_link;

        public string ConfigName
        {
            get { return config_name; }
        }

        public int ConfigId
        {
            get { return ParseHelper.ParseInt(config_id); }
        }

        public string ConfigLink
        {
            get { return config_link; }
        }
    }

    /// <summary>
    /// One purchasable item row; note the item type is parsed from product_name, while kind is
    /// parsed from its own field.
    /// </summary>
    [global::FullSerializer.fsObject]
    public struct ItemInfo
    {
        public string product_name;
        public string cost;
        public string kind;
        public string level;
        public string capacity;
        public string human_capacity;

        public ItemType ItemType
        {
            get { return ParseHelper.ParseItemType(product_name); }
        }

        public ItemKind ItemKind
        {
            get { return ParseHelper.ParseItemKind(kind); }
        }

        public ulong Cost
        {
            // The parsed long is cast to ulong, so only non-negative values are meaningful: for
            // example -1 would become 18446744073709551615. The same holds for ItemLevel, Capacity
            // and HumanCapacity.
            get { return (ulong) ParseHelper.ParseLong(cost); }
        }

        public ulong ItemLevel
        {
            get { return (ulong) ParseHelper.ParseLong(level); }
        }

        public ulong Capacity
        {
            get { return (ulong) ParseHelper.ParseLong(capacity); }
        }

        public ulong HumanCapacity
        {
            get { return (ulong) ParseHelper.ParseLong(human_capacity); }
        }
    }

    /// <summary>
    /// Places a mission pack, identified by its tag, at a world position built from three
    /// separately parsed coordinates.
    /// </summary>
    [global::FullSerializer.fsObject]
    public struct MissionPackInfo
    {
        public string mission_pack_tag;
        public string x;
        public string y;
        public string z;

        public string MissionPackTag
        {
            get { return mission_pack_tag; }
        }

        public float X
        {
            get { return ParseHelper.ParseFloat(x); }
        }

        public float Y
        {
            get { return ParseHelper.ParseFloat(y); }
        }

        public float Z
        {
            get { return ParseHelper.ParseFloat(z); }
        }

        public Vector3 Position
        {
            get { return new Vector3(X, Y, Z); }
        }
    }

    /// <summary>
    /// One player-level row: the experience needed for the level, the suitcase granted on reaching
    /// it and the money cap.
    /// </summary>
    [global::FullSerializer.fsObject]
    public struct PlayerLevelInfo
    {
        public string player_level;
        public string experience_count;
        public string suitcase_id;
        public string suitcase_type;
        public string suitcase_vehicle_kind;
        public string money_limit;

        public int PlayerLevel
        {
            get { return ParseHelper.ParseInt(player_level); }
        }

        public long Experience
        {
            get { return ParseHelper.ParseLong(experience_count); }
        }

        public int SuitcaseConfigurationId
        {
            get { return ParseHelper.ParseInt(suitcase_id); }
        }

        public SuitcaseType SuitcaseType
        {
            // When suitcase_type cannot be parsed, PlayerLevelUp is passed as the fallback, so a
            // level row yields a level-up suitcase type by default.
            get { return ParseHelper.ParseEnumValue(suitcase_type, SuitcaseType.PlayerLevelUp); }
        }

        public VehicleKind SuitcaseVehicleKind
        {
            get { return ParseHelper.ParseVehicleKind(suitcase_vehicle_kind); }
        }

        public long MoneyLimit
        {
            // long.MaxValue is passed as the fallback, so a level with no money_limit behaves as
            // effectively uncapped.
            get { return ParseHelper.ParseLong(money_limit, long.MaxValue); }
        }

        /// <summary>
        /// Looks only at suitcase_type being null or empty; a row with a suitcase_id but no type
        /// still counts as empty.
        /// </summary>
        public bool IsEmptySuitcase
        {
            get { return string.IsNullOrEmpty(suitcase_type); }
        }
    }

    /// <summary>
    /// One campaign mission row: required car, start condition, rewards as expression strings,
    /// suitcase data, spawn pose and an optional procedure slot.
    /// </summary>
    [global::FullSerializer.fsObject]
    public struct MissionInfo
    {
        public string mission_id;
        public string required_car;
        public string vehicle_kind;
        public string start_condition;
        public string random_vehicle_upgrade;
        public string unlock_objects;
        public string tag;
        public string experience_expr;
        public string money_expr;
        public string suitcase_id;
        public string suitcase_type;
        public string suitcase_vehicle_kind;
        public string x;
        public string y;
        public string z;
        public string rotation_y;
        public string procedure_slot_id;

        public string MissionId
        {
            get { return mission_id; }
        }

        public string RequiredCarId
        {
            get { return required_car; }
        }

        public VehicleKind VehicleKind
        {
            get { return ParseHelper.ParseVehicleKind(vehicle_kind); }
        }

        public string StartCondition
        {
            // A missing condition becomes the expression text "true", so a mission without one is
            // always startable by whatever evaluates this string.
            get { return !string.IsNullOrEmpty(start_condition) ? start_condition : "true"; }
        }

        public bool RandomVehicleUpgrade
        {
            // Passes false as the fallback, so an empty or unparsable value disables random
            // upgrades.
            get { return ParseHelper.ParseBool(random_vehicle_upgrade, false); }
        }

        public List<string> UnlockObjectIds
        {
            get { return ParseHelper.ParseIdList(unlock_objects); }
        }

        public string Tag
        {
            get { return tag; }
        }

		public string ExperienceExpression
		{
			get { return experience_expr; }
		}
		
		public string MoneyExpression
		{
			get { return money_expr; }
		}
		
		public int SuitcaseConfigurationId
		{
			get { return ParseHelper.ParseInt(suitcase_id); }
		}
		
		public SuitcaseType SuitcaseType
		{
			get { return ParseHelper.ParseEnumValue(suitcase_type, SuitcaseType.CampaignMission); }
		}
		
		public VehicleKind SuitcaseVehicleKind
		{
			get { return ParseHelper.ParseVehicleKind(suitcase_vehicle_kind); }
		}

        /// <summary>
        /// Each coordinate is parsed independently; together with YAngle this gives the mission's
        /// spawn pose.
        /// </summary>
        public Vector3 Position
		{
			get { return new Vector3(ParseHelper.ParseFloat(x), ParseHelper.ParseFloat(y), ParseHelper.ParseFloat(z)); }
		}

        public float YAngle
		{
			get { return ParseHelper.ParseFloat(rotation_y); }
		}

        public string ProcedureSlotId
        {
            get { return procedure_slot_id; }
        }

        /// <summary>
        /// A non-empty ProcedureSlotId hands the whole row to MissionPackGenerator, which builds a
        /// generated mission; otherwise a fixed campaign mission is built directly from this row.
        /// </summary>
        public IMission CreateMission(int completeCount)
        {
            if (!string.IsNullOrEmpty(ProcedureSlotId))
            {
                return MissionPackGenerator.GenerateMission(this, completeCount);
            }

            // Fully qualified because this struct shares the name MissionInfo; MissionId is passed
            // for two of the arguments and the row's tag is carried along.
            ParkingMania2.MissionLogic.Campaign.MissionInfo missionInfo = new ParkingMania2.MissionLogic.Campaign.MissionInfo(RequiredCarId, MissionId, MissionId, VehicleKind, null, tag);
            // The mission gets type None, Normal difficulty, EmptyAward and the literal values
            // shown; Id and CompleteCount come from the row and the caller, and ConfigMissionInfo
            // receives a copy of this struct.
            BaseCampaignMission mission = new BaseCampaignMission(CampaignMissionType.None, missionInfo, -1f, 0, Difficulty.Normal, EmptyAward.Instance) {
                Id = MissionId,
                ConfigMissionInfo = this,
                CompleteCount = completeCount
            };

            return mission;
        }
    }

    /// <summary>
    /// A class rather than a struct, with virtual getters, so CarUpgradeInfo can inherit every car
    /// field and a derived type may override how a stat is read.
    /// </summary>
    [global::FullSerializer.fsObject]
    public class CarInfo
    {
        public string car_id;
        public string cost;
        public string mass;
        public string max_speed;
        public string engine_power;
        public string max_steer_angle;
        public string wheel_spring_distance;
        public string wheel_spring_force;
        public string wheel_spring_damper;
        public string breaking_force;
        public string capacity;
        public string human_capacity;
        public string gasoline_per_kilometer;
        public string health_restore_per_hour;
        public string vehicle_kind;
        public string luxury;
        public string accelerate;
        public string efficiency;
        public string durability;
        public string health_restore_time_hours;
        public string repair_gems_cost_expr;
        public string probability_expr;

        public string CarId
        {
            get { return car_id; }
        }

        public virtual long Cost
        {
            get { return ParseHelper.ParseLong(cost); }
        }

        public virtual float Mass
        {
            get { return ParseHelper.ParseFloat(mass); }
        }

        public virtual float MaxSpeed
        {
            get { return ParseHelper.ParseFloat(max_speed); }
        }

        public virtual float EnginePower
        {
            get { return ParseHelper.ParseFloat(engine_power); }
        }

        public virtual float MaxSteerAngle
        {
            get { return ParseHelper.ParseFloat(max_steer_angle); }
        }

        public virtual float WheelSpringDistance
        {
            get { return ParseHelper.ParseFloat(wheel_spring_distance); }
        }

        public virtual float WheelSpringForce
        {
            get { return ParseHelper.ParseFloat(wheel_spring_force); }
        }

        public virtual float WheelSpringDamper
        {
            get { return ParseHelper.ParseFloat(wheel_spring_damper); }
        }

        public virtual float BreakingForce
        {
            get { return ParseHelper.ParseFloat(breaking_force); }
        }

        public virtual ulong Capacity
        {
            get { return (ulong) ParseHelper.ParseLong(capacity); }
        }

        public virtual ulong HumanCapacity
        {
            get { return (ulong) ParseHelper.ParseLong(human_capacity); }
        }

        public virtual float GasolinePerKilometer
        {
            get { return ParseHelper.ParseFloat(gasoline_per_kilometer); }
        }

        /// <summary>
        /// The config stores restoration per hour; dividing by 3600 converts it, e.g. 7200 per hour
        /// gives 2 per second.
        /// </summary>
        public virtual float HealthRestorePerSecond
        {
            get { return ParseHelper.ParseFloat(health_restore_per_hour) / 3600; }
        }

        public virtual VehicleKind VehicleKind
        {
            get { return ParseHelper.ParseVehicleKind(vehicle_kind); }
        }

        public virtual long Luxury
        {
            get { return ParseHelper.ParseLong(luxury); }
        }

        public virtual long Efficiency
        {
            get { return ParseHelper.ParseLong(efficiency); }
        }

        public virtual long Accelerate
        {
            get { return ParseHelper.ParseLong(accelerate); }
        }

        public virtual float Durability
        {
            get { return ParseHelper.ParseFloat(durability); }
        }

        /// <summary>
        /// Builds an expression string rather than a number; the parentheses keep a compound hour
        /// value intact, e.g. "1+0.5" becomes "(1+0.5)*60*60", which evaluates to 5400 seconds.
        /// </summary>
        public virtual string HealthRestoreTimeExpression
        {
            get { return string.Format("({0})*60*60", health_restore_time_hours); }
        }

        public virtual string RepairGemsCostExpression
        {
            get { return repair_gems_cost_expr; }
        }

        public virtual string ProbabilityExpression
        {
            get { return probability_expr; }
        }

        /// <summary>
        /// Collects the parsed physical and stat values into VehicleParameters in the constructor's
        /// order, then wraps them in sale data; every car gets the same fixed position and a zero
        /// angle, and only VehicleKind is set afterwards.
        /// </summary>
        public VehicleSaleInfo CreateSaleInfo()
        {
            VehicleParameters parameters = new VehicleParameters(Mass, MaxSpeed, EnginePower, MaxSteerAngle,
                                                                 WheelSpringDistance, WheelSpringForce,
                                                                 WheelSpringDamper, BreakingForce, Capacity,
                                                                 HumanCapacity, GasolinePerKilometer, Luxury, Efficiency, Accelerate, Durability);
            VehicleSaleInfo saleInfo = new VehicleSaleInfo(CarId, new Vector3(480f, -6.81f, 14.18f),
                                                           0f, parameters) { VehicleKind = VehicleKind};
            return saleInfo;
        }
    }

    /// <summary>
    /// A car row extended with upgrade data, so one row describes both the base car stats and one
    /// upgrade of that car.
    /// </summary>
    [global::FullSerializer.fsObject]
    public class CarUpgradeInfo : CarInfo
    {
        public string upgrade_id;
        public string upgrade_type;
        public string level;
        public string cards_expr;
        public string cost_expr;
        public string luxury_expr;
        public string upgrade_resource_path;
        public string colors_count;

        public string UpgradeId
        {
            get { return upgrade_id; }
        }

        public int Level
        {
            get { return ParseHelper.ParseInt(level); }
        }

        /// <summary>
        /// Combines the car and upgrade ids with an underscore, e.g. car "van" and upgrade "red"
        /// give "van_red"; this is the Id of the object CreateVehicleUpgrade builds.
        /// </summary>
        public string CarUpgradeId
        {
            get { return CarId + "_" + UpgradeId; }
        }

        public UpgradeType UpgradeType
        {
            get { return ParseHelper.ParseUpgradeType(upgrade_type); }
        }

        public string UpgradeResourcePath
        {
            get { return upgrade_resource_path; }
        }

        public int ColorsCount
        {
            // Falls back to 1, so an upgrade with no colors_count still reports one color.
            get { return ParseHelper.ParseInt(colors_count, 1); }
        }

        public string CardsExpression
        {
            get { return cards_expr; }
        }

        public string CostExpression
        {
            get { return cost_expr; }
        }

        public string LuxuryExpression
        {
            get { return luxury_expr; }
        }

        /// <summary>
        /// Skin upgrades become a VehicleSkin and every other type a plain VehicleUpgrade; both get
        /// the combined id and resource path and are returned as VehicleUpgrade.
        /// </summary>
        public VehicleUpgrade CreateVehicleUpgrade()
        {
            if (UpgradeType == UpgradeType.Skin)
            {
                VehicleSkin skin = new VehicleSkin(CarId, UpgradeId, UpgradeType)
                {
                    Id = CarUpgradeId,
                    ResourcePath = UpgradeResourcePath
                };
                return skin;
            }

            VehicleUpgrade upgrade = new VehicleUpgrade(CarId, UpgradeId, UpgradeType)
            {
                Id = CarUpgradeId,
                ResourcePath = UpgradeResourcePath
            };
            return upgrade;
        }
    }

    /// <summary>
    /// One parking spot: world position, Y rotation, and the offset and footprint of the cargo
    /// area.
    /// </summary>
    [global::FullSerializer.fsObject]
    public struct ParkingPlaceInfo
    {
        public string parking_place_id;
        public string x;
        public string y;
        public string z;
        public string rotation_y;
        public string shift_x;
        public string shift_y;
        public string shift_z;
        public string cargo_length;
        public string cargo_width;

        public string ParkingPlaceId
        {
            get { return parking_place_id;}
        }

        public float X
        {
            get { return ParseHelper.ParseFloat(x); }
        }

        public float Y
        {
            get { return ParseHelper.ParseFloat(y); }
        }

        public float Z
        {
            get { return ParseHelper.ParseFloat(z); }
        }

        public Vector3 Position
        {
            get { return new Vector3(X, Y, Z); }
        }

        public float Angle
        {
            get { return ParseHelper.ParseFloat(rotation_y); }
        }

        /// <summary>
        /// The cargo offset is read from its own shift fields, separate from the place's position.
        /// </summary>
        public Vector3 CargoShift
        {
            get { return new Vector3(ParseHelper.ParseFloat(shift_x), ParseHelper.ParseFloat(shift_y), ParseHelper.ParseFloat(shift_z)); }
        }

        public float CargoLength
        {
            get { return ParseHelper.ParseFloat(cargo_length); }
        }
        
        public float CargoWidth
        {
            get { return ParseHelper.ParseFloat(cargo_width); }
        }

        /// <summary>
        /// Passes the parsed position and angle to the constructor and sets id and cargo geometry
        /// through the initializer; each property re-parses its field.
        /// </summary>
        public ParkingPlace CreateParkingPlace()
        {
            ParkingPlace parkingPlace = new ParkingPlace(X, Y, Z, Angle)
            {
                Id = ParkingPlaceId,
                CargoShift = CargoShift,
                CargoLength = CargoLength,
                CargoWidth = CargoWidth
            };
            return parkingPlace;
        }
    }

    /// <summary>
    /// A collectible placed in the world; the award is not part of the row and is supplied by the
    /// caller.
    /// </summary>
    [global::FullSerializer.fsObject]
    public struct CoinInfo
    {
        public string coin_id;
        public string x;
        public string y;
        public string z;

        public string CoinId
        {
            get { return coin_id; }
        }

        public float X
        {
            get { return ParseHelper.ParseFloat(x); }
        }

        public float Y
        {
            get { return ParseHelper.ParseFloat(y); }
        }

        public float Z
        {
            get { return ParseHelper.ParseFloat(z); }
        }

        public Vector3 Position
        {
            get { return new Vector3(X, Y, Z); }
        }

        /// <summary>
        /// Wraps the given award at this row's position with a zero angle, using coin_id as the
        /// holder's id.
        /// </summary>
        public AwardWorldHolder CreateAwardWorldHolder(IAward award)
        {
            AwardWorldHolder awardWorldHolder = new AwardWorldHolder(award, Position, 0f)
            {
                Id = coin_id
            };
            return awardWorldHolder;
        }
    }

    /// <summary>
    /// A circular region on the ground plane, given by X and Z only, with no height.
    /// </summary>
    [global::FullSerializer.fsObject]
    public struct AreaInfo
    {
        public string area_id;
        public string x;
        public string z;
        public string radius;

        public string AreaId
        {
            get { return area_id; }
        }

        public float X
        {
            get { return ParseHelper.ParseFloat(x); }
        }

        public float Radius
        {
            get { return ParseHelper.ParseFloat(radius); }
        }

        public float Z
        {
            get { return ParseHelper.ParseFloat(z); }
        }

        /// <summary>
        /// Maps world X and Z onto the circle's two axes, e.g. x 10, z -4, radius 3 gives a circle
        /// centred at (10, -4) with radius 3.
        /// </summary>
        public Circle2g CreateCircle()
        {
            return new Circle2g(X, Z, Radius);
        }
    }
}
