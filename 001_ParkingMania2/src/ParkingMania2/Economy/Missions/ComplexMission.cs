/*
 * Combines a list of sub-missions into one freeride mission. Vehicle kinds and mission types are
 * merged with bitwise OR, and target positions and the start place come from the sub-missions.
 * Register, Initialize, Finish and their counterparts are forwarded to each sub-mission.
 * Sub-mission events update the city's navigation targets and raise FinishedMissionCountChanged.
 * The nested commands gate the flow: start checks the inventory for open delivery sub-missions,
 * finish waits for every sub-mission, and fail fires as soon as any sub-mission has failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Missions {
    public abstract class ComplexMission : AbstractFreerideMission {
        #region Fields

        /// <summary>
        /// Not serialized with this mission; the parameterless constructor leaves it as an empty
        /// list.
        /// </summary>
        [fsIgnore]
        public List<IMission> Missions { get; set; }

        #endregion

        public override VehicleKind VehicleKind {
            // ORs the flags of every sub-mission, so sub-missions of kinds A and B give A | B; an
            // empty list gives None.
            get { return Missions.Aggregate(VehicleKind.None, (result, mission) => mission.VehicleKind | result); }
        }

        /// <summary>
        /// The Complex flag is always added; each sub-mission is cast to IFreerideMission, so a
        /// sub-mission that is not one throws here.
        /// </summary>
        public override FreerideMissionType FreerideMissionType => Missions.Aggregate(FreerideMissionType.None, (result, mission) => ((IFreerideMission)mission).FreerideMissionType | result) | FreerideMissionType.Complex;

        public override Vector3g? TargetPosition {
            get {
                var positions = Targets;
                // An empty target list means no target; otherwise the first target in sub-mission
                // list order is used.
                if (positions.Count == 0) {
                    return null;
                }
                return positions[0];
            }
        }

        public List<Vector3g> Targets {
            get {
                // While this mission is inactive, every freeride sub-mission with a target counts;
                // once active, only active sub-missions count. A new list is built on each call.
                var query = Missions.Where(mission => ((!IsActive) || mission.IsActive) && mission is IFreerideMission && mission.TargetPosition.HasValue).Select(mission => ((IFreerideMission)mission).TargetPosition.Value).ToList();
                return query;
            }
        }

        public override ParkingPlace StartPlace {
            get {
                // Takes the first sub-mission in list order that has a start place, or null if
                // none has one.
                var result = Missions.FirstOrDefault(mission => mission is IFreerideMission && (((IFreerideMission)mission).StartPlace != null)) as IFreerideMission;
                return result == null ? null : result.StartPlace;
            }
        }

        public Int64 FinishedMissionCount {
            get { return Missions.Count(m => m.IsFinished); }
        }

        public Int64 TotalMissionCount {
            get { return Missions.Count(); }
        }

        /// <summary>
        /// Raised from SubmissionFinish with the count taken after the sub-mission finished.
        /// </summary>
        public event Action<ComplexMission, long> FinishedMissionCountChanged;

        public ComplexMission() {
            Missions = new List<IMission>();
        }

        /// <summary>
        /// The constructor chain fills defaults: an empty award, time and damage limits of
        /// Single.MaxValue, and an infinite expire limit.
        /// </summary>
        public ComplexMission(Difficulty difficulty, List<IMission> missions)
            : this(difficulty, missions, ItemsAward.EmptyAward) {
        }

        public ComplexMission(Difficulty difficulty, List<IMission> missions, IAward award)
            : this(difficulty, missions, award, Single.MaxValue) {
        }

        public ComplexMission(Difficulty difficulty, List<IMission> missions, IAward award, float timeLimit)
            : this(difficulty, missions, award, timeLimit, Single.MaxValue, Single.PositiveInfinity) {
        }

        public ComplexMission(Difficulty difficulty, List<IMission> missions, IAward award, float timeLimit, float damageLimit)
            : this(difficulty, missions, award, timeLimit, damageLimit, Single.PositiveInfinity) {
        }

        public ComplexMission(Difficulty difficulty, List<IMission> missions, IAward award, float timeLimit, float damageLimit, float expireTimeLimit)
            : base(difficulty, null, award, timeLimit, damageLimit, expireTimeLimit) {

            // Stores the caller's list reference, so later changes to that list change this
            // mission's sub-missions.
            Missions = missions;
        }

        public override void Finish(bool completed) {
            // The award is cleared before the sub-missions are closed.
            ClearAward();

            //Finish uncompleted missions with default behavior
            foreach (var mission in Missions) {
                if (!mission.IsFinished) {
                    ((AbstractMission)mission).Finish(false);
                }
            }

            if (ExtraAward != null) {
                // The extra award survives only when this mission completed and no sub-mission
                // reports itself unfinished.
                if (!completed || Missions.Any(mission => !mission.IsFinished)) {
                    ExtraAward.Clear();
                }
            }

            base.Finish(completed);
        }

        public override void Register(IEntityContainer container) {
            // Base is registered before the sub-missions here, and Unregister reverses that order.
            base.Register(container);

            foreach (var mission in Missions) {
                mission.Register(container);
            }
        }

        public override void Unregister(IEntityContainer container) {
            foreach (var mission in Missions) {
                mission.Unregister(container);
            }

            base.Unregister(container);
        }

        public override Boolean Initialize() {
            if (!base.Initialize()) {
                return false;
            }

            foreach (var mission in Missions) {
                // Sub-missions are initialized and hooked only after the base succeeds; a failed
                // base returns false with no sub-mission touched.
                mission.Initialize();
                mission.Changed += SubMissionOnChanged;
                mission.MissionStarted += SubmissionStart;
                mission.MissionFinished += SubmissionFinish;
            }

            return true;
        }

        public override Boolean Uninitialize() {
            if (!base.Uninitialize()) {
                return false;
            }

            foreach (var mission in Missions) {
                // Each sub-mission is unhooked before it is uninitialized, so it cannot call back
                // during teardown.
                mission.MissionFinished -= SubmissionFinish;
                mission.MissionStarted -= SubmissionStart;
                mission.Changed -= SubMissionOnChanged;
                mission.Uninitialize();
            }

            return true;
        }

        /// <summary>
        /// Navigation targets are refreshed only while this mission is active; the count event is
        /// raised either way.
        /// </summary>
        public virtual void SubmissionFinish(IMission submission, Boolean complete) {
            if (IsActive) {
                PlayerManager.Instance.Player.City.PossibleNavigationTargets = Targets;
            }

            if (FinishedMissionCountChanged != null) {
                FinishedMissionCountChanged(this, FinishedMissionCount);
            }
        }

        public virtual void SubmissionStart(IMission submission, Single time) {
            // Unlike SubmissionFinish, this refreshes targets even if this mission is not active.
            PlayerManager.Instance.Player.City.PossibleNavigationTargets = Targets;
        }

        protected virtual void SubMissionOnChanged(object sender, EventArgs eventArgs) {
            // Any sub-mission change is reported as a change of this whole mission.
            Change();
        }

        protected override ICommand CreateStartCommand() {
            // The start command is wrapped in BuyItemsCommand.
            return new BuyItemsCommand(new ComplexMissionStartCommand(this));
        }

        protected override ICommand CreateFinishCommand() {
            return new ComplexMissionFinishCommand(this);
        }

        protected override ICommand CreateFailCommand() {
            return new ComplexMissionFailCommand(this);
        }

        protected class ComplexMissionStartCommand : FreerideMissionStartCommand {
            public ComplexMissionStartCommand(ComplexMission mission)
                : base(mission) {
            }

            protected override ICommandData InternalCanExecute() {
                var commandData = base.InternalCanExecute();
                // Only when the base check passes, required items of still-open delivery
                // sub-missions are merged into one storage. The inventory check then replaces the
                // result; with no delivery items, the base result stands.
                if (commandData.IsOk())
                {
                    var tmissions = (_mission as ComplexMission);
                    var questItems = new LimitedItemStorage<ItemLimitedQuantity>(new List<ItemLimitedQuantity>());
                    foreach (var mission in tmissions.Missions)
                    {
                        if (mission.MissionState != MissionState.Open) continue;

                        if (mission is DeliveryMission) {
                            var delivery = (DeliveryMission)mission;
                            DeliveryMission.MergeRequirements(questItems, delivery.RequiredItems);
                        }
                    }
                    if (questItems.Items.Count > 0) {
                        commandData = DeliveryMission.CheckInventory(PlayerManager.Instance.Player.Inventory, questItems);
                    }
                }
                return commandData;
            }

            protected override void SubscribeEvents() {
                base.SubscribeEvents();

                // The start check is re-run whenever any sub-mission changes or its can-start
                // state changes.
                foreach (var mission in ((ComplexMission)_mission).Missions) {
                    mission.Changed += OnSubmissionChanged;
                    mission.CanStartChanged += SubMissionOnCanStartChanged;
                }
            }

            protected override void UnsubscribeEvents() {
                foreach (var mission in ((ComplexMission)_mission).Missions) {
                    mission.Changed -= OnSubmissionChanged;
                    mission.CanStartChanged -= SubMissionOnCanStartChanged;
                }

                base.UnsubscribeEvents();
            }

            void OnSubmissionChanged(object sender, EventArgs e) {
                CheckCanExecute();
            }

            void SubMissionOnCanStartChanged(CommandResult commandResult) {
                CheckCanExecute();
            }
        }

        protected class ComplexMissionFinishCommand : MissionFinishCommand {
            public ComplexMissionFinishCommand(ComplexMission mission) : base(mission) {
            }
            
            protected override void SubscribeEvents() {
                base.SubscribeEvents();

                foreach (var mission in ((ComplexMission)_mission).Missions) {
                    mission.CanFinishChanged += SubMissionOnCanFinishChanged;
                    mission.MissionFinished += OnSubMissionFinished;
                }
            }

            void SubMissionOnCanFinishChanged(CommandResult commandResult) {
                CheckCanExecute();
            }

            protected override void UnsubscribeEvents() {
                foreach (var mission in ((ComplexMission)_mission).Missions) {
                    mission.CanFinishChanged -= SubMissionOnCanFinishChanged;
                    mission.MissionFinished -= OnSubMissionFinished;
                }

                base.UnsubscribeEvents();
            }

            protected override ICommandData InternalCanExecute() {
                var result = base.InternalCanExecute();

                var complexMission = _mission as ComplexMission;

                if (result.IsOk()) {
                    foreach (var mission in complexMission.Missions) {
                        // A passing base check is overridden while any sub-mission is unfinished.
                        if (!mission.IsFinished) {
                            return CommandData.GetData(CommandStatus.IncorrectMissionState);
                        }
                    }
                }

                // Finishing is still allowed after a timeout or cancel when every sub-mission is
                // in the Finished state. For example, base OutOfTimeLimit with all three
                // sub-missions Finished gives Ok. An empty list also passes, since All is true for
                // no items.
                if ((result.CommandStatus == CommandStatus.OutOfTimeLimit || complexMission.MissionState == MissionState.Canceled) && complexMission.Missions.All(m => m.MissionState == MissionState.Finished)) {
                    return CommandData.Ok;
                }

                return result;
            }

            void OnSubMissionFinished(IMission mission, Boolean complete) {
                CheckCanExecute();
            }
        }

        protected class ComplexMissionFailCommand : MissionFailCommand {
            public ComplexMissionFailCommand(ComplexMission mission) : base(mission) {
            }

            protected override ICommandData InternalCanExecute() {
                var complexMission = (ComplexMission)_mission;
                // One failed sub-mission is enough to fail the whole mission, whatever the base
                // check says.
                if (complexMission.Missions.Any(m => m.MissionState == MissionState.Failed)) {
                    return FailCommandData.Ok;
                }

                return base.InternalCanExecute();
            }
        }
    }
}
