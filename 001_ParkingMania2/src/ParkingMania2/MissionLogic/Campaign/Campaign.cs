/*
 * Holds the campaign's mission list and its mission packs, and drives their lifecycle. Registering
 * adds the base entity, then each pack, then each mission to the container; unregistering removes
 * them in reverse order. Initialize, Uninitialize and time updates reach only the packs, after the
 * base call succeeds. Listeners can subscribe to Changed, which is raised on demand through
 * Change.
 */
namespace ParkingMania2.MissionLogic.Campaign
{
    using System;
    using System.Collections.Generic;
    using Economy;
    using Economy.Config;
    using Economy.Missions;
    using FullSerializer;

    [fsObject]
    public class Campaign : AbstractEntity, IConfigurable, IChangable<EventArgs>, ITimeDependent
    {
        #region Fields

        private EventHandler<EventArgs> _changed;

        /// <summary>
        /// Marked fsIgnore, so the packs are left out of FullSerializer output.
        /// </summary>
        [fsIgnore]
        public List<IMissionPack> MissionPacks = new List<IMissionPack>();

        #endregion

        #region .ctors

        public Campaign()
        {
            Missions = new List<IMission>();
        }

        /// <summary>
        /// Keeps the passed list itself as Missions, so later changes made through that list also
        /// appear in the campaign.
        /// </summary>
        public Campaign(List<IMission> missions)
        {
            Missions = missions;
        }

        #endregion

        #region Properties

        public List<IMission> Missions
        {
            get;
            set;
        }

        #endregion

        #region Events

        public event EventHandler<EventArgs> Changed
        {
            add
            {
                _changed += value;
            }

            remove
            {
                _changed -= value;
            }
        }

        #endregion

        #region Public methods

        public override void Register(IEntityContainer container)
        {
            base.Register(container);

            foreach (IMissionPack missionPack in MissionPacks)
            {
                missionPack.Register(container);
            }

            foreach (IMission mission in Missions)
            {
                mission.Register(container);
            }
        }

        /// <summary>
        /// The reverse of Register: missions first, then packs, then the base entity.
        /// </summary>
        public override void Unregister(IEntityContainer container)
        {
            foreach (IMission mission in Missions)
            {
                mission.Unregister(container);
            }

            foreach (IMissionPack missionPack in MissionPacks)
            {
                missionPack.Unregister(container);
            }

            base.Unregister(container);
        }

        /// <summary>
        /// Only the packs are initialized here, not the missions, and only when the base
        /// initialization succeeds.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            foreach (IMissionPack missionPack in MissionPacks)
            {
                missionPack.Initialize();
            }

            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
            {
                return false;
            }

            foreach (IMissionPack missionPack in MissionPacks)
            {
                missionPack.Uninitialize();
            }

            return true;
        }

        public void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        public void Change()
        {
            Change(EventArgs.Empty);
        }

        /// <summary>
        /// Raises Changed synchronously with this campaign as the sender; with no subscribers,
        /// nothing happens.
        /// </summary>
        public void Change(EventArgs args)
        {
            if (_changed != null)
            {
                _changed(this, args);
            }
        }

        /// <summary>
        /// Passes the same delta to every pack; missions in the Missions list do not receive it
        /// here.
        /// </summary>
        public void UpdateTime(float deltaTime)
        {
            foreach (IMissionPack missionPack in MissionPacks)
            {
                missionPack.UpdateTime(deltaTime);
            }
        }

        #endregion
    }
}
