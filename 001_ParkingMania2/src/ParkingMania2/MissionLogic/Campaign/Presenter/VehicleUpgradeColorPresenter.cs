/*
 * Presents one VehicleSkin as a row of color swatch views, shown or hidden according to whether
 * the skin is enabled. Color views are managed through a ViewCacheList that reads model.Colors,
 * creates a view per color and, when setting views, shows each swatch only if its color is
 * unlocked. The skin's Changed event rebuilds the cache and then refreshes the fields. An object
 * change only refreshes the fields, and an enabled change only toggles visibility.
 */
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    public class VehicleUpgradeColorPresenter : AbstractPresenter<VehicleSkin, IVehicleUpgradeColorView>, IVehicleUpgradeColorPresenter
    {
        /// <summary>
        /// Created in Initialize with a closure over the model's colors, and destroyed and nulled
        /// in Uninitialize.
        /// </summary>
        private ViewCacheList<VehicleUpgradeColor, IAbstractVehicleSkinColorView> _viewColors;

        public VehicleUpgradeColorPresenter(IVehicleUpgradeColorView view) : base(view)
        {
        }

        protected override void Initialize(VehicleSkin model, IVehicleUpgradeColorView view)
        {
            base.Initialize(model, view);

            _viewColors = new ViewCacheList<VehicleUpgradeColor, IAbstractVehicleSkinColorView>(
                () => model.Colors,
                SetViewField,
                colorViews =>
                {
                    // The i-th view is paired with the i-th entry of _model.Colors, so the views
                    // must keep the colors' order and count.
                    for (int i = 0; i < colorViews.Count; i++)
                    {
                        IAbstractVehicleSkinColorView colorView = colorViews[i];
                        colorView.SetActive(!_model.Colors[i].IsLocked);
                    }

                    _view.SetVehicleSkinColorViews(colorViews);
                },
                null,
                GetOrCreateVehicleSkinColorView
            );
        }

        protected override void Uninitialize(VehicleSkin model, IVehicleUpgradeColorView view)
        {
            // Color views are destroyed before base.Uninitialize runs, while the model and view
            // are still attached.
            _viewColors.DestroyViews();
            _viewColors = null;

            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(VehicleSkin model)
        {
            _viewColors.UpdateViewsCache();
        }

        protected override void SetViewFields(VehicleSkin model)
        {
            // Visibility is set before the color views, so a disabled skin is hidden even while
            // its swatches are refreshed.
            _view.SetActive(model.IsEnabled);

            _viewColors.SetViews();
        }

        protected override void SubscribeEvents(VehicleSkin model, IVehicleUpgradeColorView view)
        {
            base.SubscribeEvents(model, view);

            model.Changed += OnChanged;
            model.SelectedColorIndexChanged += OnSelectedColorIndexChanged;
            model.VehicleUpgradeObjectChanged += OnVehicleUpgradeObjectChanged;
            model.EnabledChanged += OnEnabledChanged;
            model.IsUseRandomChanged += ModelOnIsUseRandomChanged;
        }

        protected override void UnsubscribeEvents(VehicleSkin model, IVehicleUpgradeColorView view)
        {
            model.Changed -= OnChanged;
            model.SelectedColorIndexChanged -= OnSelectedColorIndexChanged;
            model.VehicleUpgradeObjectChanged -= OnVehicleUpgradeObjectChanged;
            model.EnabledChanged -= OnEnabledChanged;
            model.IsUseRandomChanged -= ModelOnIsUseRandomChanged;

            base.UnsubscribeEvents(model, view);
        }

        protected virtual IAbstractVehicleSkinColorView GetOrCreateVehicleSkinColorView(VehicleUpgradeColor vehicleUpgradeColor)
        {
            // The color at Index 0 gets the default-color view type and all others get the custom
            // one. For example, colors with indexes 0, 1 and 2 give default, custom, custom.
            if (vehicleUpgradeColor.Index == 0)
            {
                return ViewFactory.GetOrCreateView<IEntity, IVehicleSkinDefaultColorView>(vehicleUpgradeColor);
            }
            else
            {
                return ViewFactory.GetOrCreateView<IEntity, IVehicleSkinCustomColorView>(vehicleUpgradeColor);
            }
        }

        protected void ModelOnIsUseRandomChanged(bool b)
        {
            
        }

        #region EventHandlers

        private void OnChanged(object sender, System.EventArgs e)
        {
            // The cache is rebuilt before the fields are set so that swatches for added or removed
            // colors are in place first.
            UpdateViewCache(_model);
            SetViewFields();
        }

        private void OnSelectedColorIndexChanged(VehicleUpgrade model, int i)
        {
            
        }

        private void OnVehicleUpgradeObjectChanged(object vehicleUpgradeObject)
        {
            SetViewFields();
        }

        private void OnEnabledChanged(object sender, SingleEventArgs<bool> singleEventArgs)
        {
            // Only visibility is updated here, without touching the color views.
            _view.SetActive(_model.IsEnabled);
        }

        private void OnColorSelected(int selectedColorIndex)
        {
            _model.SelectedColorIndex = selectedColorIndex;
        }

        #endregion
    }
}
