/*
 * Tracks how many wheel spins are available and refills them from accumulated time. One spin is
 * added per Period, up to MaxAvailableCount, and a negative maximum means no cap. Initialize
 * creates the spin command, and the command's availability changes are forwarded as
 * CanSpinChanged. CanSpin needs Initialize first, because the command is null until then. Spinning
 * takes one spin and applies a wheel-of-fortune suitcase award.
 */
using System;
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Missions.Daily
{
    [fsObject]
    public class DailyFortuneWheel : AbstractEntity, ITimeDependent
    {
        #region Fields

        [ConfigData]
        public Int32 MaxAvailableCount { get; set; }

        /// <summary>
        /// Refill interval, in the same units as the deltaTime passed to UpdateTime.
        /// </summary>
        [ConfigData]
        public Single Period { get; set; }

        protected ICommand _canSpinCommand;

        public Int32 _availableCount = 999;

        public Single _passedTime;

        #endregion

        #region Properties

        public Single PassedTime {
            get { return _passedTime; }
            protected set {
                // Exact float comparison; the event fires only when the value really changes.
                if (!_passedTime.Equals(value)) {
                    _passedTime = value;

                    if (PassedTimeChanged != null) {
                        PassedTimeChanged(value);
                    }
                }
            }
        }

        public Int32 AvailableCount {
            get { return _availableCount; }
            set {
                if (_availableCount != value) {
                    _availableCount = value;

                    if (AvailableCountChanged != null) {
                        AvailableCountChanged(value);
                    }
                }
            }
        }

        public Single RemainTime {
            // Infinite when the count is at a non-negative cap; otherwise the time left in the
            // current period. For example, Period 3600 and PassedTime 600 give 3000.
            get { return (AvailableCount >= MaxAvailableCount) && (MaxAvailableCount >= 0) ? Single.PositiveInfinity : Period - PassedTime; }
        }

        public event Action<int> AvailableCountChanged;

        public event Action<float> PassedTimeChanged;

        public event Action<CommandResult> CanSpinChanged;

        #endregion

        public DailyFortuneWheel() {

        }

        public CommandResult CanSpin() {
            return _canSpinCommand.CanExecute();
        }

        protected void Spin() {
            // Math.Max keeps the count from going below zero. The change event makes the spin
            // command re-check itself.
            AvailableCount = Math.Max(0, AvailableCount - 1);

            new SuitcaseAward(SuitcaseType.WheelOfFortune, Existing.VehicleKind.Universal, 0).ApplyAward();
        }

        #region ITimeDependent methods

        public void UpdateTime(Single deltaTime) {
            // Time accumulates only below the cap or with no cap. At or above the cap, the timer
            // is held at zero and the count is not lowered.
            if ((AvailableCount < MaxAvailableCount) || (MaxAvailableCount < 0)) {
                PassedTime += deltaTime;

                // The comparison is strict, so a PassedTime exactly equal to Period waits for the
                // next update.
                if (PassedTime > Period) {
                    // Whole periods become spins, then the remainder carries over. For example,
                    // Period 100 and PassedTime 250 add 2 spins and leave 50. Reaching the cap
                    // drops the remainder to 0.
                    AvailableCount += (Int32)(PassedTime / Period);
                    if (MaxAvailableCount >= 0) {
                        AvailableCount = Math.Min(AvailableCount, MaxAvailableCount);
                    }
                    PassedTime %= Period;
                    if (AvailableCount == MaxAvailableCount) {
                        PassedTime = 0;
                    }
                }
            }
            else {
                PassedTime = 0;
            }
        }

        #endregion

        public override Boolean Initialize() {
            if (!base.Initialize()) {
                return false;
            }

            // The command is created here, and its availability changes are relayed through
            // CanSpinChanged.
            _canSpinCommand = new DailyFortuneWheelSpinCommand(this);
            _canSpinCommand.CanExecuteChanged += OnCanSpinCommandCanExecuteChanged;

            return true;
        }

        public override Boolean Uninitialize() {
            if (!base.Uninitialize()) {
                return false;
            }

            // The null check lets Uninitialize run even if Initialize never created the command.
            if (_canSpinCommand != null) {
                _canSpinCommand.CanExecuteChanged -= OnCanSpinCommandCanExecuteChanged;
                _canSpinCommand.Dispose();
                _canSpinCommand = null;
            }

            return true;
        }

        void OnCanSpinCommandCanExecuteChanged(CommandResult commandResult) {
            if (CanSpinChanged != null) {
                CanSpinChanged(commandResult);
            }
        }

        protected class DailyFortuneWheelSpinCommand : AbstractCommand {
            protected DailyFortuneWheel _fortuneWheel;

            public DailyFortuneWheelSpinCommand(DailyFortuneWheel fortuneWheel)
                : base(fortuneWheel.Spin) {

                _fortuneWheel = fortuneWheel;
            }

            /// <summary>
            /// Re-checks on every time change, so the remaining time in the result stays current
            /// each update.
            /// </summary>
            protected override void SubscribeEvents() {
                _fortuneWheel.AvailableCountChanged += OnFortuneWheelAvailableCountChanged;
                _fortuneWheel.PassedTimeChanged += OnFortuneWheelPassedTimeChanged;
            }

            protected override void UnsubscribeEvents() {
                _fortuneWheel.AvailableCountChanged -= OnFortuneWheelAvailableCountChanged;
                _fortuneWheel.PassedTimeChanged -= OnFortuneWheelPassedTimeChanged;
            }

            protected override ICommandData InternalCanExecute() {
                // With no spins left, the result carries RemainTime until the next refill.
                if (_fortuneWheel.AvailableCount <= 0) {
                    return new NotAvailableForSecondsCommandData(_fortuneWheel.RemainTime);
                }

                return CommandData.Ok;
            }

            void OnFortuneWheelAvailableCountChanged(Int32 count) {
                CheckCanExecute();
            }

            void OnFortuneWheelPassedTimeChanged(Single time) {
                CheckCanExecute();
            }

        }
    }
}
