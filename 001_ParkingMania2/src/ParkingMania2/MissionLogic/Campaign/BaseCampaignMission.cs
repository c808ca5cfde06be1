/*
 * A freeride mission specialized for the campaign. It carries MissionInfo, a campaign type, a
 * start placement, a coin record keyed by string, and links to world objects, and it reports its
 * kind as a campaign mission. The constructors fill in defaults along a chain that ends in the
 * AbstractFreerideMission base. Starting raises BeforeStarted before the base start runs, and a
 * speedup clears the coin record first. A completed finish updates the award on the last
 * successful config, if one exists. Config application runs the base first and then lets the
 * config update this object. The start command is a campaign-specific subclass of the freeride
 * one.
 */
namespace ParkingMania2.MissionLogic.Campaign
{
    using System;
    using System.Collections.Generic;
    using Economy;
    using Economy.Award;
    using Economy.Config;
    using Economy.Items;
    using Economy.Missions;
    using Engine;
    using Geometry.Primitives;
    using FullSerializer;

    [fsObject]
    public class BaseCampaignMission : AbstractFreerideMission, ICampaignMission
    {
        #region Fields

        /// <summary>
        /// Backing delegate for BeforeStarted; it is null while nobody is subscribed.
        /// </summary>
        private Action<ICampaignMission> _beforeStarted;

        #endregion

        #region .ctors

        /// <summary>
        /// Sets the same defaults as the full constructor and leaves the type as None. MissionInfo
        /// is left unset, so VehicleKind cannot be read until MissionInfo is assigned.
        /// </summary>
        public BaseCampaignMission()
        {
            TimeLimit = float.MaxValue;
            CoinTaken = new Dictionary<string, double>();
            CampaignMissionType = CampaignMissionType.None;
            WorldObjects = new List<CampaignWorldObjectLink>();
        }

        /// <summary>
        /// Each shorter overload forwards with one more default: first an empty award, then
        /// float.MaxValue for the time limit, then float.MaxValue for the damage limit.
        /// </summary>
        public BaseCampaignMission(
            CampaignMissionType campaignMissionType,
            MissionInfo info,
            float bestTime,
            int attemptCount, 
            Difficulty difficulty)
                : this(campaignMissionType, info, bestTime, attemptCount, difficulty, ItemsAward.EmptyAward)
        {
        }

        public BaseCampaignMission(
            CampaignMissionType campaignMissionType,
            MissionInfo info, 
            float bestTime, 
            int attemptCount,
            Difficulty difficulty, 
            IAward missionAward)
            : this (campaignMissionType, info, bestTime, attemptCount, difficulty, missionAward, float.MaxValue)
        {
        }

        public BaseCampaignMission(
            CampaignMissionType campaignMissionType,
            MissionInfo info,
            float bestTime,
            int attemptCount,
            Difficulty difficulty,
            IAward missionAward,
            float timeLimit)
            : this (campaignMissionType, info, bestTime, attemptCount, difficulty, missionAward, timeLimit, float.MaxValue)
        {
        }

        public BaseCampaignMission(
            CampaignMissionType campaignMissionType,
            MissionInfo info,
            float bestTime,
            int attemptCount,
            Difficulty difficulty,
            IAward missionAward,
            float timeLimit,
            float damageLimit)
            : base(difficulty, null, missionAward, timeLimit, damageLimit)
        {
            // The base constructor runs first. The body then sets the campaign fields and gives
            // each instance its own empty coin record and world-object list.
            CampaignMissionType = campaignMissionType;
            MissionInfo = info;
            AttemptCount = attemptCount;
            TimeLimit = float.MaxValue;
            CoinTaken = new Dictionary<string, double>();
            WorldObjects = new List<CampaignWorldObjectLink>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// VehicleKind is read from MissionInfo, so this property must be set before VehicleKind is
        /// used.
        /// </summary>
        [ConfigData]
        public MissionInfo MissionInfo
        {
            get; set;
        }

        [ConfigData]
        public CampaignMissionType CampaignMissionType 
        {
            get; set;
        }

        [ConfigData]
        public virtual Vector3g StartPosition
        {
            get; set; 
        }

        [ConfigData]
        public virtual float StartRotation
        {
            get; set;
        }

        public override FreerideMissionType FreerideMissionType
        {
            get { return FreerideMissionType.Campaign; }
        }


        /// <summary>
        /// Replaced by a new empty dictionary on each Speedup.
        /// </summary>
        public Dictionary<string, double> CoinTaken
        {
            get; set;
        }

        public List<CampaignWorldObjectLink> WorldObjects 
        {
            get; set; 
        }

        /// <summary>
        /// fsIgnore keeps these computed properties out of FullSerializer output, because they are
        /// derived from the type and from MissionInfo.
        /// </summary>
        [fsIgnore]
        public override MissionKind MissionKind
        {
            get
            {
                return MissionKind.CampaignMission;
            }
        }

        [fsIgnore]
        public override ParkingMania2.Economy.Existing.VehicleKind VehicleKind
        {
            get
            { 
                return MissionInfo.VehicleKind;
            }
        }

        #endregion

        #region Events

        public event Action<ICampaignMission> BeforeStarted
        {
            add
            {
                _beforeStarted += value;
            }

            remove
            {
                _beforeStarted -= value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Contains uses the link's equality, so a link equal to one already in the list is not
        /// added again. The search takes time linear in the list size.
        /// </summary>
        public void AddCampaignWorldObjectLink(CampaignWorldObjectLink link)
        {
            if (!WorldObjects.Contains(link))
            {
                WorldObjects.Add(link);
            }
        }

        public override void Speedup(ItemQuantity cost)
        {
            // The coin record is replaced before the base speedup runs, so the base logic sees an
            // empty record.
            CoinTaken = new Dictionary<string, double>();

            base.Speedup(cost);
        }

        protected override void Start(ParkingMania2.Economy.Existing.VehicleSaleInfo selectedVehicleSaleInfo, float currentTime)
        {
            // Subscribers run synchronously before the base start, with this mission as the
            // argument.
            if (_beforeStarted != null)
            {
                _beforeStarted(this);
            }

            base.Start(selectedVehicleSaleInfo, currentTime);
        }

        public override void Finish(bool completed)
        {
            // The award is updated only after the base finish, only for a completed mission, and
            // only when a last successful config exists.
            base.Finish(completed);

            if (completed && ConfigHelper.LastSuccessConfig != null)
            {
                ConfigHelper.LastSuccessConfig.UpdateAward(this, true);
            }
        }

        /// <summary>
        /// Returns the base result unchanged and adds no campaign-specific setup.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }
            
            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
            {
                return false;
            }

            return true;
        }

        public override void ApplyConfig(IConfig config)
        {
            base.ApplyConfig(config);

            // The config update runs after the base application, so whatever it writes to this
            // mission has the last word.
            config.Update(this);
        }

        /// <summary>
        /// Returns the campaign start command, which passes the mission to the freeride command's
        /// constructor and adds nothing else.
        /// </summary>
        protected override ICommand CreateStartCommand()
        {
            return new CampaignMissionStartCommand(this);
        }

        #endregion

        protected class CampaignMissionStartCommand : FreerideMissionStartCommand
        {
            public CampaignMissionStartCommand(BaseCampaignMission mission)
                : base(mission)
            {
            }
        }
    }
}
