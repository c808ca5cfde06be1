/*
 * HUD view that shows vehicle health through a quantity widget and creates its own presenter. Its
 * DestroyView always asks the base to disable as well.
 */
namespace ParkingMania2.MissionLogic.Campaign.View
{
  using UnityEngine;

  using ParkingMania2.UGUI.Widgets;
  using ParkingMania2.Economy.Visualization.Presenters;
  using ParkingMania2.MissionLogic.Campaign.Presenter;
  using ParkingMania2.Economy.Visualization.Views;

  /// <summary>
  /// View of vehicle sale info in hud
  /// </summary>
  public class VehicleSaleInfoHudView : AbstractView,
    IVehicleSaleInfoHudView
  {
    #region Fields

    [SerializeField]
    private QuantityParameterWidget _healthParameterWidget;

    #endregion
    #region Methods

    protected override IEntityPresenter CreatePresenter()
    {
      return new VehicleSaleInfoHudPresenter(this);
    }

    public override void DestroyView(bool andDisable = false)
    {
      // Always passes true to the base, whatever argument is given.
      base.DestroyView(true);
    }

    public virtual void SetHealthPoints(int healthPoints, bool immediate)
    {
      // Immediate mode passes the same value as both old and new, so no change from the previous
      // value is shown; otherwise the one-value SetContent overload handles the change.
      if (immediate)
      {
        _healthParameterWidget.SetContent(healthPoints, healthPoints);
      }
      else
      {
        _healthParameterWidget.SetContent(healthPoints);
      }
    }

    /// <summary>
    /// The caller gives the starting and ending values explicitly.
    /// </summary>
    public virtual void SetHealthPoints(int oldHealthPoints, int newHealthPoints)
    {
      _healthParameterWidget.SetContent(oldHealthPoints, newHealthPoints);
    }

    #endregion
  }
}
