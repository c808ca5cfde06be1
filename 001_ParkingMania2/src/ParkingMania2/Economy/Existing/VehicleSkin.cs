/*
 * Extends a car upgrade with a list of colors, each an upgrade item of its own, and derives the
 * skin's showed state and badge count from them. The skin forwards Register, Initialize and their
 * reverses to every color. It listens to each color's unlock, count and showed events to recompute
 * NewCount, resync IsShowed and raise Changed. Unlocking the skin also unlocks its first color. In
 * random mode the skin's count is zero, and ChooseRandom picks the next color to select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Config;
using UnityEngine;

namespace ParkingMania2.Economy.Existing
{
    [fsObject]
    public class VehicleSkin : VehicleUpgrade
    {
        public List<VehicleUpgradeColor> Colors;

        /// <summary>
        /// Backing field for SelectedColor; assign through the property so SelectedColorChanged and
        /// SelectedColorIndex stay in step.
        /// </summary>
        public VehicleUpgradeColor _selectedColor;

        public EventHandler<EventArgs> SelectedColorChanged;

        /// <summary>
        /// Backing field of IsUseRandom. The property is fsIgnore while this public field is not.
        /// The carId constructor sets it to true; the parameterless one leaves it false.
        /// </summary>
        public bool _isUseRandom;
        
        public VehicleSkin()
        {
            Colors = new List<VehicleUpgradeColor>();
        }
        
        public VehicleSkin(string carId, string upgradeId, UpgradeType upgradeType) : base(carId, upgradeId, upgradeType)
        {
            Colors = new List<VehicleUpgradeColor>();
            _isUseRandom = true;
        }

        /// <summary>
        /// Compares with Equals; on a change it raises SelectedColorChanged and then copies the
        /// color's Index into SelectedColorIndex.
        /// </summary>
        public VehicleUpgradeColor SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                if (!Equals(_selectedColor, value))
                {
                    _selectedColor = value;

                    if (SelectedColorChanged != null)
                        SelectedColorChanged(this, EventArgs.Empty);

                    SelectedColorIndex = value.Index;
                }
            }
        }

        /// <summary>
        /// Zero when the skin is locked, already shown or in random mode; otherwise the sum of the
        /// colors' own counts.
        /// </summary>
        public override int GetNewCount()
        {
            return IsLocked || IsShowed || IsUseRandom ? 0 : Colors.Sum(c => c.GetNewCount());
        }
        
        /// <summary>
        /// Derived from the colors: true when each color is locked or showed, and true for an empty
        /// list. The setter pushes a changed value to every unlocked color, then brings
        /// base.IsShowed in line.
        /// </summary>
        public override bool IsShowed
        {
            get { return Colors.All(color => color.IsLocked || color.IsShowed); }
            set
            {
                if (IsShowed != value)
                {
                    foreach (var color in Colors)
                    {
                        if (!color.IsLocked)
                            color.IsShowed = value;
                    }
                }

                if (base.IsShowed != value)
                    base.IsShowed = value;
            }
        }
        
        public event Action<bool> IsUseRandomChanged;
        
        [fsIgnore]
        public bool IsUseRandom
        {
            get { return _isUseRandom; }
            set
            {
                if (_isUseRandom != value)
                {
                    _isUseRandom = value;
                    
                    if (IsUseRandomChanged != null)
                        IsUseRandomChanged(value);

                    NewCount = GetNewCount();
                }
            }
        }

        /// <summary>
        /// Candidates are unlocked colors other than the selected one. Unshown colors get keys
        /// Int32.MinValue + Index, so they come first in index order; shown ones get random
        /// non-negative keys and sort behind them. With index 0 selected, 1 shown and 2 unshown,
        /// color 2 is picked; if all candidates are shown, one is taken at random. The pick is
        /// selected and marked showed. Returns false when random mode is off or nothing qualifies.
        /// </summary>
        public bool ChooseRandom(System.Random random)
        {
            if (IsUseRandom)
            {
                /*
                 * Choose random which unlocked but not selected
                 * If some random color completed (showed, received) - not use it
                 */
                var randomColor = Colors
                    .Where(color => !color.IsLocked && !Equals(color, SelectedColor))
                    .OrderBy(color => color.IsShowed ? random.Next(0, Int32.MaxValue) : Int32.MinValue + color.Index)
                    .FirstOrDefault();

                if (randomColor != null)
                {
                    SelectedColor = randomColor;
                    SelectedColor.IsShowed = true;
                    return true;
                }
            }

            return false;
        }

        #region Implementation of Entity

        /// <summary>
        /// Colors are registered and initialized after the skin and unregistered and uninitialized
        /// before it.
        /// </summary>
        public override void Register(IEntityContainer container)
        {
            base.Register(container);

            foreach (var vehicleUpgradeColor in Colors)
            {
                vehicleUpgradeColor.Register(container);
            }
        }

        public override void Unregister(IEntityContainer container)
        {
            foreach (var vehicleUpgradeColor in Colors)
            {
                vehicleUpgradeColor.Unregister(container);
            }

            base.Unregister(container);
        }

        #endregion

        #region Overrides of AbstractEntity

        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            foreach (var vehicleUpgradeColor in Colors)
            {
                vehicleUpgradeColor.Initialize();
                vehicleUpgradeColor.Unlocked += OnVehicleUpgradeColorUnlocked;
                vehicleUpgradeColor.NewCountChanged += OnVehicleUpgradeColorNewCountChanged;
                vehicleUpgradeColor.IsShowedChanged += VehicleUpgradeColorOnIsShowedChanged;
            }

            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            foreach (var vehicleUpgradeColor in Colors)
            {
                vehicleUpgradeColor.IsShowedChanged -= VehicleUpgradeColorOnIsShowedChanged;
                vehicleUpgradeColor.NewCountChanged -= OnVehicleUpgradeColorNewCountChanged;
                vehicleUpgradeColor.Unlocked -= OnVehicleUpgradeColorUnlocked;
                vehicleUpgradeColor.Uninitialize();
            }

            return true;
        }

        /// <summary>
        /// Unlocks the first color, if there is one, before unlocking the skin itself.
        /// </summary>
        public override bool Unlock()
        {
            if (Colors != null && Colors.Count > 0)
                Colors[0].Unlock();
            
            return base.Unlock();
        }
        
        #endregion

        #region Overrides of AbstractConfigurable

        public override void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        #endregion

        /// <summary>
        /// Self-assignment pushes the value derived from the colors into base.IsShowed, because the
        /// setter syncs the base flag even when the colors already agree.
        /// </summary>
        private void VehicleUpgradeColorOnIsShowedChanged(bool b)
        {
            IsShowed = IsShowed;
        }

        /// <summary>
        /// Recomputes the count before resyncing IsShowed, then raises Changed for listeners on the
        /// skin.
        /// </summary>
        private void OnVehicleUpgradeColorUnlocked(object sender, EventArgs e)
        {
            NewCount = GetNewCount();
            IsShowed = IsShowed;
            Change();
        }

        /// <summary>
        /// Same recomputation as on unlock, triggered when any color's own count changes.
        /// </summary>
        private void OnVehicleUpgradeColorNewCountChanged(VehicleUpgradeColor arg1, int arg2)
        {
            NewCount = GetNewCount();
            IsShowed = IsShowed;
            Change();
        }
    }
}
