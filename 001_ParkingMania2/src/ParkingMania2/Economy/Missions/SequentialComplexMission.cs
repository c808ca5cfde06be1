/*
 * Runs sub-missions one at a time in list order. Start launches the first one, and a successful
 * finish launches the first sub-mission still Open. Destination follows whichever freeride
 * sub-mission was last started. A failed sub-mission starts nothing new.
 */
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions
{
    [fsObject]
    public class SequentialComplexMission : ComplexMission
    {
        #region Constructors

        public SequentialComplexMission() {
        }

        public SequentialComplexMission(Difficulty difficulty, List<IMission> missions)
            : this(difficulty, missions, ItemsAward.EmptyAward) {
        }

        public SequentialComplexMission(Difficulty difficulty, List<IMission> missions, IAward award)
            : this(difficulty, missions, award, float.MaxValue) {
        }

        public SequentialComplexMission(Difficulty difficulty, List<IMission> missions, IAward award, float timeLimit)
            : this(difficulty, missions, award, timeLimit, float.MaxValue) {
        }

        public SequentialComplexMission(Difficulty difficulty, List<IMission> missions, IAward award, float timeLimit, float damageLimit)
            : this(difficulty, missions, award, timeLimit, damageLimit, float.PositiveInfinity) {
        }

        public SequentialComplexMission(Difficulty difficulty, List<IMission> missions, IAward award, float timeLimit, float damageLimit, float expireTimeLimit)
            : base(difficulty, missions, award, timeLimit, damageLimit, expireTimeLimit) {
        }

        #endregion
        protected override void Start(VehicleSaleInfo selectedVehicleSaleInfo, float currentTime) {
            base.Start(selectedVehicleSaleInfo, currentTime);
            // Needs at least one sub-mission; First throws on an empty list.
            var firstMission = Missions.First();
            firstMission.CanStart().Execute(false);

            // A sub-mission that is not a freeride mission leaves Destination unchanged.
            var missionFreeride = firstMission as AbstractFreerideMission;
            if (missionFreeride != null) {
                Destination = missionFreeride.Destination;
            }
        }

        [fsIgnore]
        public override ParkingPlace Destination { get; protected set; }

        public override void SubmissionFinish(IMission submission, bool complete) {
            // Only a completed sub-mission advances the sequence. The next one is the first Open
            // sub-mission in list order, not necessarily the one after the finished one.
            if (complete) {
                var mission = Missions.FirstOrDefault(m => m.MissionState == MissionState.Open);
                if (mission != null) {
                    mission.CanStart().Execute(false);

                    var missionFreeride = mission as AbstractFreerideMission;
                    if (missionFreeride != null) {
                        Destination = missionFreeride.Destination;
                    }
                }
            }

            // The base call runs after the next sub-mission starts, so navigation targets include
            // it.
            base.SubmissionFinish(submission, complete);
        }
    }
}
