/*
 * Runs all sub-missions at once. Start starts every sub-mission together. Each time update,
 * Destination is set to the destination of the active sub-mission nearest the player's vehicle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Missions
{
    [fsObject]
    public class ParallelComplexMission : ComplexMission
    {
        /// <summary>
        /// Not serialized; it is recomputed on every UpdateTime.
        /// </summary>
        [fsIgnore]
        public override ParkingPlace Destination { get; protected set; }

        #region Constructors

        public ParallelComplexMission() {
        }

        public ParallelComplexMission(Difficulty difficulty, List<IMission> missions)
            : this(difficulty, missions, ItemsAward.EmptyAward) {
        }

        public ParallelComplexMission(Difficulty difficulty, List<IMission> missions, IAward award)
            : this(difficulty, missions, award, Single.MaxValue) {
        }

        public ParallelComplexMission(Difficulty difficulty, List<IMission> missions, IAward award, float timeLimit)
            : this(difficulty, missions, award, timeLimit, Single.MaxValue) {
        }

        public ParallelComplexMission(Difficulty difficulty, List<IMission> missions, IAward award, float timeLimit, float damageLimit)
            : this(difficulty, missions, award, timeLimit, damageLimit, Single.PositiveInfinity) {
        }

        public ParallelComplexMission(Difficulty difficulty, List<IMission> missions, IAward award, float timeLimit, float damageLimit, float expireTimeLimit)
            : base(difficulty, missions, award, timeLimit, damageLimit, expireTimeLimit) {
        }

        #endregion

        #region AbstactMission methods overrides

        protected override void Start(VehicleSaleInfo selectedVehicleSaleInfo, float currentTime) {
            base.Start(selectedVehicleSaleInfo, currentTime);
            // Starts every sub-mission in list order through its own start command, after the base
            // start.
            Missions.ForEach(mission => mission.CanStart().Execute(false));
        }

        #endregion

        #region AbstractFreerideMission methods overrides

        public override void UpdateTime(float deltaTime) {
            // Destination is updated before base.UpdateTime, so the base works with the current
            // nearest one.
            Destination = GetClosestDestination(Vehicle);
            base.UpdateTime(deltaTime);
        }

        #endregion

        #region Supplementary methods

        private ParkingPlace GetClosestDestination(VehicleSaleInfo vehicle) {
            // With no vehicle there is no destination.
            if (vehicle == null) {
                return null;
            }

            // Active sub-missions are cast to AbstractFreerideMission, so any other active type
            // throws. Those with no destination sort last, and ties keep list order. For example,
            // squared distances 25 and 9 pick the second. If the pick has no destination, null is
            // returned.
            var freerideMission = Missions.Where(mission => mission.IsActive).Cast<AbstractFreerideMission>().OrderBy(mission => mission.Destination == null ? Single.MaxValue : Vector3g.DistanceSquared(vehicle.Position, mission.Destination.Position)).FirstOrDefault();
            return freerideMission == null ? null : freerideMission.Destination;
        }

        #endregion
    }
}
