/*
 * Button for one vehicle upgrade. It shows an icon, a localized name, the luxury bonus, a card
 * count and a notification badge, and passes clicks on to subscribers. The car id, upgrade id and
 * upgrade type are stored, and each setter rebuilds the name or icon that depends on it. Setters
 * can therefore run in any order, but the icon is looked up again on each of them with whatever
 * values are set so far. Enabled and locked states go into animator bools, and several interface
 * setters do nothing.
 */
namespace ParkingMania2.MissionLogic.Campaign.View
{
  using System;
  using UnityEngine;
  using UnityEngine.UI;
  using TMPro;

  using ParkingMania2.Economy.Existing;
  using ParkingMania2.Economy.Visualization.Presenters;
  using ParkingMania2.Economy.Visualization.Presenters.Items;
  using ParkingMania2.LocalizationSystem;
  using ParkingMania2.LocalizationSystem.Components;
  using ParkingMania2.MissionLogic.Campaign.Presenter;
  using ParkingMania2.UGUI;
  using ParkingMania2.UGUI.Widgets;

  /// <summary>
  /// View of vehicle upgrade button
  /// </summary>
  public class VehicleUpgradeButtonView : AbstractAnimatorView,
    IVehicleUpgradeButtonView
  {
    #region Fields

    /// <summary>
    /// Backing delegate for EnableButtonClicked; it is only invoked from the button's click
    /// handler.
    /// </summary>
    event Action _enableButtonClicked;

    [SerializeField]
    private TextMeshProUGUI _luxuryParameterLabel;
    [SerializeField]
    private Image _iconImage;
    [SerializeField]
    private NotificationButton _enableButton;
    [SerializeField]
    private TextMeshProUGUI _requiredCardsLabel;
    [SerializeField]
    private LocalizedText _upgradeNameLabel;
    [SerializeField]
    private Image _isUseRandomImage;

    /// <summary>
    /// Both ids start empty, so the name label is left alone until both are known.
    /// </summary>
    private string _carId = string.Empty;
    private string _upgradeId = string.Empty;
    private UpgradeType _upgradeType;
    private int _requiredCards;
    private int _collectedCards;

    #endregion
    #region Events

    public event Action EnableButtonClicked
    {
      add { _enableButtonClicked += value; }
      remove { _enableButtonClicked -= value; }
    }

    #endregion

    public Economy.MVPFramework.View.IViewButton EnableButton
    {
      get { return _enableButton; }
    }

    protected override IEntityPresenter CreatePresenter()
    {
      return new VehicleUpgradeButtonPresenter(this);
    }

    #region Unity API

    protected override void OnEnable()
    {
      base.OnEnable();

      // Subscribed on enable and removed on disable, so clicks are forwarded only while the view
      // is active and re-enabling does not add a second handler.
      _enableButton.ButtonClicked += OnEnableButtonClicked;
    }

    protected override void OnDisable()
    {
      _enableButton.ButtonClicked -= OnEnableButtonClicked;

      base.OnDisable();
    }

    #endregion

    public void SetCarId(string carId)
    {
      _carId = carId;
      UpdateUpgradeNameLabel();
      UpdateUpgradeIconImage();
    }

    public void SetUpgradeId(string upgradeId)
    {
      _upgradeId = upgradeId;
      UpdateUpgradeNameLabel();
      UpdateUpgradeIconImage();
    }

    public void SetUpgradeType(UpgradeType upgradeType)
    {
      _upgradeType = upgradeType;
      UpdateUpgradeIconImage();
    }

    public void SetColorIndex(int colorIndex)
    {
    }

    public void SetUpgradeParams(VehicleParameters upgradeParams)
    {
      // The sign is always shown for non-zero values: 5 gives "+5", -3 gives "-3", and 0 gives
      // "0".
      _luxuryParameterLabel.text = upgradeParams.Luxury.ToString("+0;-0;0");
    }

    public void SetEnabled(bool isEnabled)
    {
      AnimatorStateSaver.SetBool("IsEnabled", isEnabled);
    }

    public void SetLocked(bool isLocked)
    {
      AnimatorStateSaver.SetBool("IsLocked", isLocked);
    }

    public void SetIsInactive(bool isInactive)
    {
    }

    public void SetIsShowed(bool isShowed)
    {
    }

    public void SetRequiredLevel(int level)
    {
    }

    public void SetCollectedCards(int count)
    {
      _collectedCards = count;
      UpdateRequiredCardsLabel();
    }

    public void SetRequiredCards(int count)
    {
      _requiredCards = count;
      UpdateRequiredCardsLabel();
    }

    public void SetNotificationActive(bool active, UInt64 count)
    {
      // The badge state and count are handed straight to the notification button.
      _enableButton.SetNotificationContent(active, count);
    }

    public void SetIsUseRandom(bool isUseRandom)
    {
      _isUseRandomImage.gameObject.SetActive(isUseRandom);
    }

    #region Private Methods

    private void UpdateRequiredCardsLabel()
    {
      // Shows collected over required, for example "3/10".
      _requiredCardsLabel.text = string.Format("{0}/{1}", _collectedCards, _requiredCards);
      _requiredCardsLabel.gameObject.SetActive(false);
    }

    private void UpdateUpgradeIconImage()
    {
      // The sprite key joins the car id and upgrade id with an underscore: car "a" and upgrade "b"
      // give "a_b". The upgrade type is passed separately.
      _iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetUpgradeIconSprite(
        _upgradeType,
        _carId + "_" + _upgradeId).Sprite;
    }

    private void UpdateUpgradeNameLabel()
    {
      // Until both ids are set, the label keeps its previous source string.
      if (string.IsNullOrEmpty(_upgradeId) || string.IsNullOrEmpty(_carId))
      {
        return;
      }

      // The localization key is built from both ids and assigned as the label's source string.
      _upgradeNameLabel.SourceString = GarageKeyBuilder.BuildVehicleUpgradeNameKey(_carId, _upgradeId);
    }

    #endregion

    #region Event Handlers

    private void OnEnableButtonClicked()
    {
      // Skipped when nobody has subscribed.
      if (_enableButtonClicked != null)
      {
        _enableButtonClicked();
      }
    }

    #endregion
  }
}
