/*
 * Unity view for one mission entry: the setters write straight into the serialized labels and
 * toggle the two mark objects, and CreatePresenter ties the entry to a
 * CampaignMissionMenuPresenter. The button subscription follows the component's enabled state, and
 * a click is forwarded as Clicked with this view as the argument, so one listener can tell rows
 * apart.
 */
using System;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign.Presenter;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    /// <summary>
    /// One mission row of the debug campaign window: the mission's name, the vehicle it needs,
    /// marks for whether it can start and whether it is finished, and a button raising Clicked.
    /// </summary>
    public class CampaignMissionMenuView : AbstractView, ICampaignMissionMenuView
    {
        #region Fields

        [SerializeField] private SimpleButton _button;
        [SerializeField] private TextMeshProUGUI _missionNameLabel;
        [SerializeField] private TextMeshProUGUI _requiredVehicleNameLabel;
        [SerializeField] private GameObject _canStartMark;
        [SerializeField] private GameObject _finishedMark;

        #endregion

        /// <summary>
        /// Passes the clicked view itself, letting a parent that listens to many rows know which
        /// one was pressed.
        /// </summary>
        public event Action<ICampaignMissionMenuView> Clicked;

        #region ICampaignMissionMenuView

        public void SetMissionName(string name)
        {
            _missionNameLabel.text = name;
        }

        public void SetRequiredVehicleName(string name)
        {
            _requiredVehicleNameLabel.text = name;
        }

        public void SetCanStart(bool canStart)
        {
            _canStartMark.SetActive(canStart);
        }

        public void SetIsFinished(bool isFinished)
        {
            _finishedMark.SetActive(isFinished);
        }

        #endregion

        protected override IEntityPresenter CreatePresenter()
        {
            return new CampaignMissionMenuPresenter(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed in OnEnable and removed in OnDisable, so a disabled row does not react
            // and re-enabling never adds a second handler.
            _button.ButtonClicked += OnButtonClicked;
        }

        protected override void OnDisable()
        {
            _button.ButtonClicked -= OnButtonClicked;
            base.OnDisable();
        }

        private void OnButtonClicked()
        {
            // With no listener the click is dropped.
            if (Clicked != null)
            {
                Clicked(this);
            }
        }
    }
}
