/*
 * Builds a paged fade tutorial that points at parts of the HUD, instead of opening an empty
 * dialog. Four flags choose the sections, and pages are added in a fixed order: steering controls,
 * throttle controls, settings button, then minimap. Each page pairs a localized text key with the
 * HUD element it highlights. All pages are sent in one ShowFadeTutorialDialogControlEvent. The
 * inherited handler still detects closing by waiting for a hide notice of the FadeTutorial type
 * set in Reset. When the time scale is below normal, no tutorial is shown and the closed path runs
 * at once.
 */
namespace ParkingMania2.MissionLogic.Actions
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    using ParkingMania2.Economy;
    using ParkingMania2.Economy.MVPFramework.View;
    using ParkingMania2.Economy.Visualization;
    using ParkingMania2.Economy.Visualization.Views;
    using ParkingMania2.LocalizationSystem;
    using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;
    using HutongGames.PlayMaker;
    using ParkingMania2.Economy.Core.Fsm;
    using ParkingMania2.Events;
    using UnityEngine;

    [ActionCategory("PM2 Actions")]
    public class ShowHudTutorialDialog : ShowDialog
    {
        #region Fields

        public FsmBool ShowWheelTutorial;

        public FsmBool ShowThrottleTutorial;

        public FsmBool ShowSettingsTutorial;

        public FsmBool ShowMapTutorial;

        #endregion

        #region Public Methods

        public override void Reset()
        {
            base.Reset();

            // Base Reset has just created DialogType with its enum type, so this default must be
            // set after that call. The inherited handler compares incoming hide notices against
            // this value.
            DialogType.Value = ParkingMania2.Economy.MVPFramework.View.DialogType.FadeTutorial;

            // The bool values are converted to FsmBool instances not bound to variables, so every
            // section starts disabled.
            ShowWheelTutorial = false;
            ShowThrottleTutorial = false;
            ShowSettingsTutorial = false;
            ShowMapTutorial = false;
        }

        #endregion

        #region Methods

        protected override void ShowDialogByType(DialogType dialogType)
        {
            // A time scale below 0.99 skips the tutorial and goes straight to the closed handling,
            // which sends ClosedEvent if one is set.
            if (Time.timeScale < 0.99f)
            {
                OnDialogHided();
                return;
            }

            // The HUD view comes from the view factory for the current player; it supplies every
            // tooltip target used below.
            IHUDWindowView hudWindowView = ViewFactory.GetView<IEntity, IHUDWindowView>(PlayerManager.Instance.Player);

            System.Collections.Generic.List<FadeTutorialPage> pages = new System.Collections.Generic.List<FadeTutorialPage>();

            // Steering pages are added only when the steering control type is not the
            // accelerometer; there is one page for each wheel tooltip target the HUD returns.
            if (ShowWheelTutorial.Value && !(PlayerManager.Settings.ControlVehicleSettings.TypeControlWheel == ParkingMania2.Settings.EnumControlTypeControlWheel.Accelerometer))
            {
                int wheelIndex = 0;
                foreach (ITooltipTutorialTarget tooltipTutorialTarget in hudWindowView.GetWheelControlTooltipTutorialTargets())
                {
                    // The "0;0;" format has an empty zero section, so the first target adds no
                    // digit and later targets add their index. With a control type string T, the
                    // keys are built from T, T1, T2 and so on.
                    FadeTutorialPage fadeTutorialPage = new FadeTutorialPage
                    {
                        TextKey = DialogsKeyBuilder.BuildFadeTutorialDialogTextKey(
                                Economy.Existing.TutorialType.HUDTutorial,
                                PlayerManager.Settings.ControlVehicleSettings.TypeControlWheel.ToString() + wheelIndex.ToString("0;0;")),
                        TooltipTutorialTarget = tooltipTutorialTarget
                    };
                    wheelIndex++;

                    pages.Add(fadeTutorialPage);
                }
            }

            if (ShowThrottleTutorial.Value)
            {
                int pedalCount = 0;

                // Throttle pages use the same numbering, starting again at zero, but are built
                // from the throttle control type setting.
                foreach (ITooltipTutorialTarget tooltipTutorialTarget in hudWindowView.GetThrottleControlTooltipTutorialTargets())
                {
                    FadeTutorialPage fadeTutorialPage = new FadeTutorialPage
                    {
                        TextKey = DialogsKeyBuilder.BuildFadeTutorialDialogTextKey(
                                Economy.Existing.TutorialType.HUDTutorial,
                                PlayerManager.Settings.ControlVehicleSettings.TypeControlThrottle.ToString() + pedalCount.ToString("0;0;")),
                        TooltipTutorialTarget = tooltipTutorialTarget
                    };

                    pedalCount++;

                    pages.Add(fadeTutorialPage);
                }
            }

            if (ShowSettingsTutorial.Value)
            {
                FadeTutorialPage fadeTutorialPage = new FadeTutorialPage
                {
                    TextKey = DialogsKeyBuilder.BuildFadeTutorialDialogTextKey(ParkingMania2.Economy.Existing.TutorialType.HUDTutorial, "SettingsButton"),
                    TooltipTutorialTarget = hudWindowView.SettingsButton.GetTooltipTutorialTarget()
                };

                pages.Add(fadeTutorialPage);
            }

            if (ShowMapTutorial.Value)
            {
                FadeTutorialPage fadeTutorialPage = new FadeTutorialPage
                {
                    TextKey = DialogsKeyBuilder.BuildFadeTutorialDialogTextKey(ParkingMania2.Economy.Existing.TutorialType.HUDTutorial, "MiniMap"),
                    TooltipTutorialTarget = hudWindowView.GetMiniMapTooltipTutorialTarget()
                };

                pages.Add(fadeTutorialPage);
            }

            // Pages are sent in the order they were added; an empty array is still sent when all
            // four flags are off.
            GameEventSystem.Instance.AddEvent(new ShowFadeTutorialDialogControlEvent(pages.ToArray()));
        }

        #endregion
    }
}
