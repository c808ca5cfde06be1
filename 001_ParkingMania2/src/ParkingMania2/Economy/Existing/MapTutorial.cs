/*
 * Tutorial that picks another mission pack in the active city state for the player to open next,
 * keeping it in SelectMissionPack from start until completion.
 */
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Missions;

namespace ParkingMania2.Economy.Existing
{
    public class MapTutorial : Tutorial

    {
        /// <summary>
        /// This public field is marked fsIgnore, so the selection is never saved and is rebuilt on
        /// each start.
        /// </summary>
        [fsIgnore]
        public IMissionPack SelectMissionPack;

        public MapTutorial()
        {

        }

        public MapTutorial(TutorialType tutorialType, bool isCompleted = false)
            : base(tutorialType, isCompleted)
        {

        }

        public override bool CanStart
        {
            get { return base.CanStart && InternalCanStart(); }
        }

        public override void StartTutorial()
        {
            SelectMissionPack = GetOtherMissionPackContainsCanStartMission();
            base.StartTutorial();
        }

        public override void CompleteTutorial()
        {
            SelectMissionPack = null;
            base.CompleteTutorial();
        }

        private bool InternalCanStart()
        {
            return false;
        }

        private IMissionPack GetOtherMissionPackContainsCanStartMission()
        {
            var player = PlayerManager.Instance.Player;
            var selectedMissionPack = player.City.GetSelectedMissionPack();
            return
                player.City.ActiveState.MissionPacks.FirstOrDefault(
                    p => (object)p != selectedMissionPack && !p.IsComplete && !p.IsLocked && !p.IsShowed);
        }
    }
}
