/*
 * Garage panel for one vehicle: it fills a column of bar widgets with parameter values, shows the
 * repair state, and passes speed-up-repair clicks to subscribers. Both fill methods add child
 * widgets until there is one per scaled parameter type, fill child i from type i, and hide any
 * children left over. SetVehicleParams reads the min garage, max garage and max parameter sets, so
 * those setters must run before it. Broken and locked states go into animator bools, and the
 * repair bar is computed from total and remaining time. Many interface setters do nothing here.
 */
namespace ParkingMania2.MissionLogic.Campaign.View
{
  using System;
  using System.Linq;
  using UnityEngine;
  using TMPro;

  using ParkingMania2.Economy.Existing;
  using ParkingMania2.Economy.Visualization.Presenters;
  using ParkingMania2.Economy.Visualization.Presenters.Items;
  using ParkingMania2.LocalizationSystem.Components;
  using ParkingMania2.MissionLogic.Campaign.Presenter;
  using ParkingMania2.UGUI.Extension;
  using ParkingMania2.UGUI.Widgets;
  using System.Collections.Generic;
  using ParkingMania2.Economy.Visualization.Views;
  using ParkingMania2.Economy.Visualization.Views.Items;

  /// <summary>
  /// View of vehicle sale info in garage
  /// </summary>
  public class VehicleSaleInfoGarageView : AbstractAnimatorView,
    IVehicleSaleInfoGarageView
  {
    #region Fields

    /// <summary>
    /// Backing delegate for SpeedUpRepairButtonClicked; it is only invoked from the button's click
    /// handler.
    /// </summary>
    private Action _speedUpRepairButtonClicked;

    [SerializeField]
    private SimpleButton _speedUpRepairButton;
    [SerializeField]
    private TextMeshProUGUI _brokenRemainTimeLabel;
    [SerializeField]
    private ProgressBar _repairProgressBar;
    [Header("Parameters")]
    [SerializeField]
    private CanvasGroup _parametersPanelCanvasGroup;
    [SerializeField]
    private BarVehicleParameterWidget _barVehicleParameterWidgetPrefab;

    /// <summary>
    /// Multipliers that lower the garage minimum for each type. For example, a scaled MaxSpeed
    /// minimum of 40 becomes ceil(40 × 0.9) = 36, and Mass goes to 0. Types not listed get a
    /// multiplier of 0.
    /// </summary>
    private static Dictionary<VehicleParameterType, float> _offsetVehicleParams = new Dictionary<VehicleParameterType, float>()
    {
      { VehicleParameterType.Mass, 0.0f },
      { VehicleParameterType.MaxSpeed, 0.9f },
      { VehicleParameterType.EnginePower, 0.7f },
      { VehicleParameterType.MaxSteerAngle, 0.98f },
      { VehicleParameterType.BreakingForce, 0.92f },
      { VehicleParameterType.Durability, 0.92f }
    };

    /// <summary>
    /// Filled by the setters below; SetVehicleParams dereferences three of them, so it throws if
    /// they were never set.
    /// </summary>
    protected VehicleParameters _minGarageVehicleParameters;
    protected VehicleParameters _maxGarageVehicleParameters;
    protected VehicleParameters _storeVehicleParameters;
    protected VehicleParameters _minVehicleParameters;
    protected VehicleParameters _maxVehicleParameters;

    /// <summary>
    /// Used only to compute the repair fraction; both are in whatever time unit the caller passes.
    /// </summary>
    private float _brokenTotalTime;
    private float _brokenRemainTime;

    #endregion
    #region Events

    public event Action SpeedUpRepairButtonClicked
    {
      add { _speedUpRepairButtonClicked += value; }
      remove { _speedUpRepairButtonClicked -= value; }
    }

    #endregion

    public Economy.MVPFramework.View.IViewButton SpeedUpRepairButton
    {
      get { return _speedUpRepairButton; }
    }

    protected override IEntityPresenter CreatePresenter()
    {
      return new VehicleSaleInfoGaragePresenter(this);
    }

    /// <summary>
    /// Always passes true to the base, whatever argument is given.
    /// </summary>
    public override void DestroyView(bool andDisable = false)
    {
      base.DestroyView(true);
    }

    #region Unity API

    protected override void OnEnable()
    {
      base.OnEnable();

      // Subscribed on enable and removed on disable, so clicks are forwarded only while the view
      // is active and re-enabling does not add a second handler.
      _speedUpRepairButton.ButtonClicked += OnSpeedUpRepairButtonClicked;
    }

    protected override void OnDisable()
    {
      _speedUpRepairButton.ButtonClicked -= OnSpeedUpRepairButtonClicked;

      base.OnDisable();
    }

    #endregion

    public void SetGarageMinVehicleParams(VehicleParameters minGarageVehicleParams)
    {
      _minGarageVehicleParameters = minGarageVehicleParams;
    }

    public void SetGarageMaxVehicleParams(VehicleParameters maxGarageVehicleParams)
    {
      _maxGarageVehicleParameters = maxGarageVehicleParams;
    }

    public void SetStoreVehicleParams(VehicleParameters storeVehicleParams)
    {
      _storeVehicleParameters = storeVehicleParams;
    }

    public void SetMinVehicleParams(VehicleParameters minVehicleParams)
    {
      _minVehicleParameters = minVehicleParams;
    }

    public void SetMaxVehicleParams(VehicleParameters maxVehicleParams)
    {
      _maxVehicleParameters = maxVehicleParams;
    }

    /// <summary>
    /// Set upgrade parameters of vehicle
    /// </summary>
    /// <param name="vehicleParameters">Vehicle parameters.</param>
    /// <param name="vehicleUpgradeParameters">Vehicle upgrade parameters.</param>
    /// <param name="isChangeOrInit">If set to <c>true</c> is change.</param>
    public void SetVehicleUpgradeParameters(VehicleParameters vehicleParameters, VehicleParameters vehicleUpgradeParameters, bool isChangeOrInit)
    {
      // The key order decides which child widget shows which parameter: child i always shows type
      // i.
      VehicleParameterType[] type = VehicleParameters.ScaleVehicleParams.Keys.ToArray();
      int dataCount = type.Length;
      int widgetCount = _parametersPanelCanvasGroup.transform.childCount;

      // Children are added but never removed. For example, with 6 types and 4 children, 2 widgets
      // are created and the 4 existing ones are reused.
      if (widgetCount < dataCount)
      {
        for (int i = 0; i < (dataCount - widgetCount); i++)
        {
          BarVehicleParameterWidget magnet = GameObject.Instantiate<BarVehicleParameterWidget>(_barVehicleParameterWidgetPrefab);
          magnet.transform.SetParent(_parametersPanelCanvasGroup.transform, false);
        }
        // After growing there are exactly dataCount children; if there were more to begin with,
        // the loop walks all of them and hides the extras.
        widgetCount = dataCount;
      }

      for (int i = 0; i < widgetCount; i++)
      {
        // Expects every child of the panel to carry a BarVehicleParameterWidget.
        BarVehicleParameterWidget magnet = _parametersPanelCanvasGroup.transform.GetChild(i).GetComponent<BarVehicleParameterWidget>();
        if (i < dataCount)
        {
          VehicleParameterType iType = type[i];
          long vehicleValue = vehicleParameters.GetCeilScaledParameter(iType);
          long upgradeValue = vehicleUpgradeParameters.GetCeilScaledParameter(iType);
          // Shows only the change: a value of 12 before and 15 with the upgrade gives +3.
          long diff = upgradeValue - vehicleValue;
          magnet.SetDeltaValue(diff, isChangeOrInit);
          magnet.gameObject.SetActive(true);
        }
        else
        {
          magnet.gameObject.SetActive(false);
        }
      }

      // The whole panel is hidden when there are no parameter types.
      _parametersPanelCanvasGroup.gameObject.SetActive(type.Any());
    }

    /// <summary>
    /// Set parameters of vehicle
    /// </summary>
    /// <param name="oldVehicleParams">Old vehicle params.</param>
    /// <param name="newVehicleParams">New vehicle params.</param>
    /// <param name="isChangeOrInit">If set to <c>true</c> is change.</param>
    public virtual void SetVehicleParams(VehicleParameters oldVehicleParams, VehicleParameters newVehicleParams, bool isChangeOrInit)
    {
      VehicleParameterType[] type = VehicleParameters.ScaleVehicleParams.Keys.ToArray();
      int dataCount = type.Length;
      int widgetCount = _parametersPanelCanvasGroup.transform.childCount;

      if (widgetCount < dataCount)
      {
        for (int i = 0; i < (dataCount - widgetCount); i++)
        {
          BarVehicleParameterWidget magnet = GameObject.Instantiate<BarVehicleParameterWidget>(_barVehicleParameterWidgetPrefab);
          magnet.transform.SetParent(_parametersPanelCanvasGroup.transform, false);
        }
        widgetCount = dataCount;
      }

      for (int i = 0; i < widgetCount; i++)
      {
        BarVehicleParameterWidget magnet = _parametersPanelCanvasGroup.transform.GetChild(i).GetComponent<BarVehicleParameterWidget>();
        if (i < dataCount)
        {
          VehicleParameterType iType = type[i];
          long iOldValue = oldVehicleParams.GetCeilScaledParameter(iType);
          long iNewValue = newVehicleParams.GetCeilScaledParameter(iType);
          long iGarageMaxValue = _maxGarageVehicleParameters.GetCeilScaledParameter(iType);
          long iStoreMaxValue = _maxVehicleParameters.GetCeilScaledParameter(iType);
          // The offset is applied to the unrounded scaled value, and only then rounded up. For
          // example, 41.2 × 0.98 = 40.376 gives 41.
          long iGarageMinValue = (long)Mathf.Ceil(_minGarageVehicleParameters.GetScaledParameter(iType) *
            GetParameterOffsetMultiplier(iType));
          // The widget gets the old and new values together with the garage max, the overall max
          // and the offset garage min for this type.
          magnet.SetContent(iType, iOldValue, iNewValue, iGarageMaxValue, iStoreMaxValue, iGarageMinValue);
          magnet.gameObject.SetActive(true);
        }
        else
        {
          magnet.gameObject.SetActive(false);
        }
      }

      _parametersPanelCanvasGroup.gameObject.SetActive(type.Any());
    }

    /// <summary>
    /// Only the alpha changes; the panel stays active and in the layout, and its interactable and
    /// raycast settings are left as they are.
    /// </summary>
    public virtual void SetIsVehicleParamsVisible(bool isVisible)
    {
      _parametersPanelCanvasGroup.alpha = isVisible ? 1f : 0f;
    }

    public void ArrangeWorldItemViews(IEnumerable<IItemQuantityWorldObjectView> views)
    {
      // Nothing
    }

    public void AddWorldItemView(IItemQuantityWorldObjectView view)
    {
      // Nothing
    }

    public void RemoveWorldItemView(IItemQuantityWorldObjectView view)
    {
      // Nothing
    }

    /// <summary>
    /// The health, gasoline, selection, name, cost and purchase setters do nothing in this view.
    /// </summary>
    public virtual void SetHealth(float health)
    {
    }

    public virtual void SetGasoline(float gasoline)
    {
    }

    public virtual void SetIsSelected(bool selected)
    {
    }

    public void SetVehicleName(string name)
    {
    }

    public void SetMoneyCost(long moneyCost)
    {
    }

    public void SetIsPurchased(bool isPurchased)
    {
    }

    public void SetIsBroken(bool isBroken)
    {
      // Passed through AnimatorStateSaver.
      AnimatorStateSaver.SetBool("IsBroken", isBroken);
    }

    public void SetBrokenTotalTime(float time)
    {
      _brokenTotalTime = time;
      UpdateRepairProgressBar();
    }

    public void SetBrokenRemainTime(float time)
    {
      _brokenRemainTime = time;
      // The label shows the remaining time as hours, minutes and seconds.
      _brokenRemainTimeLabel.text = UGUI.Helper.TextFormatter.Instance.FormatTimeHhMmSs(time);
      UpdateRepairProgressBar();
    }

    public void SetLocked(bool isLocked)
    {
      AnimatorStateSaver.SetBool("IsLocked", isLocked);
    }

    /// <summary>
    /// Gets the parameter offset multiplier depends on this.
    /// </summary>
    /// <returns>The parameter offset multiplier.</returns>
    /// <param name="parameterType">Parameter type.</param>
    private float GetParameterOffsetMultiplier(VehicleParameterType parameterType)
    {
      // A type missing from the table gives 0, so its garage minimum comes out as 0.
      float multiplier = 0f;
      _offsetVehicleParams.TryGetValue(parameterType, out multiplier);
      return multiplier;
    }

    #region Event Handlers

    private void OnSpeedUpRepairButtonClicked()
    {
      // Skipped when nobody has subscribed.
      if (_speedUpRepairButtonClicked != null)
      {
        _speedUpRepairButtonClicked();
      }
    }

    #endregion

    private void UpdateRepairProgressBar()
    {
      // The bar shows the fraction already repaired. For example, a total of 600 with 150
      // remaining gives 0.75. Until a remaining time is set it stays 0, so the bar reads full.
      _repairProgressBar.Value = (_brokenTotalTime - _brokenRemainTime) / _brokenTotalTime;
    }
  }
}
