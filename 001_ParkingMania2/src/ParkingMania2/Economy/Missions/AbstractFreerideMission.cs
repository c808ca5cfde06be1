/*
 * Extends the base mission with a start place and a destination in the open city. TargetPosition
 * switches from the start place to the destination once the mission runs. While initialized, the
 * mission is listed on its start place, through AddMission on Initialize and RemoveMission on
 * Uninitialize. Subclasses set Destination and name their FreerideMissionType.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Missions
{
    /// <summary>
    /// Mission driven in the open city: from StartPlace to Destination. The places learn of the
    /// mission while it is initialized.
    /// </summary>
    public abstract class AbstractFreerideMission : AbstractMission, IFreerideMission
    {
        /// <summary>
        /// Leaves StartPlace and Destination null; they have to be set before initialization or the
        /// start place will not learn of the mission.
        /// </summary>
        protected AbstractFreerideMission()
        {
        }

        /// <summary>
        /// Gives no expiry, so ExpireRemainTime stays infinite while the mission is open.
        /// </summary>
        protected AbstractFreerideMission(Difficulty difficulty, ParkingPlace start, IAward award, float timeLimit, float damageLimit)
            : this(difficulty, start, award, timeLimit, damageLimit, float.PositiveInfinity)
        {
        }

        protected AbstractFreerideMission(Difficulty difficulty, ParkingPlace start, IAward award, float timeLimit, float damageLimit, float expireTimeLimit)
            : base(difficulty, award, timeLimit, damageLimit, expireTimeLimit)
        {
            StartPlace = start;
        }

        public abstract FreerideMissionType FreerideMissionType { get; }

        public virtual ParkingPlace StartPlace { get; protected set; }

        public virtual ParkingPlace Destination { get; protected set; }

        /// <summary>
        /// The start place until the mission runs, then the destination.
        /// </summary>
        public override Vector3g? TargetPosition
        {
            get
            {
                // Before the start, and again after the mission ends, the target is the start
                // place; only while InProgress is it the destination. A missing place gives null,
                // not a default position.
                var place = IsActive ? Destination : StartPlace;
                return place != null ? place.Position : (Vector3g?) null;
            }
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            // The start place is told only after the base initialization succeeded, so a failed
            // Initialize does not leave the mission listed on it.
            if (StartPlace != null)
                StartPlace.AddMission(this);
            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            // Only the start place is updated on Uninitialize; the destination is never told of
            // the mission in this class.
            if (StartPlace != null)
                StartPlace.RemoveMission(this);
            return true;
        }

        /// <summary>
        /// Start command of freeride missions.
        /// </summary>
        protected class FreerideMissionStartCommand : MissionStartCommand
        {
            /// <summary>
            /// Adds no checks of its own; it runs MissionStartCommand's checks and start action
            /// unchanged.
            /// </summary>
            public FreerideMissionStartCommand(AbstractFreerideMission mission) : base(mission)
            {
            }
        }
    }
}
