/*
 * A lockable, showable color of a vehicle skin that counts as one new item only while it is
 * unlocked and not yet shown. Unlock, the IsShowed setter and Initialize recompute NewCount, which
 * raises NewCountChanged when the value differs. Unlocked and IsShowedChanged fire after the count
 * is updated. Two colors are equal when they have the same skin and Index.
 */
using System;
using FullSerializer;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Existing
{
    [FullSerializer.fsObject]
    public class VehicleUpgradeColor : AbstractEntity, ILockable, IShowable
    {
        public event EventHandler Unlocked;

        public event Action<bool> IsShowedChanged;

        public event Action<VehicleUpgradeColor, int> NewCountChanged;

        public bool IsLocked { get; set; }

        public bool _isShowed;

        public bool IsShowed
        {
            get
            {
                return _isShowed;
            }
            set
            {
                if (_isShowed != value)
                {
                    _isShowed = value;
                    // The count is updated before IsShowedChanged fires, so handlers of that event
                    // already see the new NewCount.
                    NewCount = GetNewCount();
                    if (IsShowedChanged != null)
                        IsShowedChanged.Invoke(_isShowed);
                }
            }
        }

        private int _newCount;

        public int NewCount
        {
            get
            {
                return _newCount;
            }
            set
            {
                if (_newCount != value)
                {
                    _newCount = value;
                    if (NewCountChanged != null)
                        NewCountChanged.Invoke(this, _newCount);
                }
            }
        }

        public int Index;

        public VehicleUpgradeColor()
        {
            IsLocked = true;
        }

        public VehicleUpgradeColor(int index)
        {
            Index = index;
            IsLocked = true;
        }

        [fsIgnore]
        public VehicleSkin VehicleSkin { get; set; }

        public virtual int GetNewCount()
        {
            // For example, a locked color gives 0, an unlocked and shown one gives 0, and an
            // unlocked one not yet shown gives 1.
            return IsLocked || IsShowed ? 0 : 1;
        }

        public override bool Initialize()
        {
            // IsLocked is a plain auto-property, so a loaded color gets its count only here, not
            // when its fields are set.
            NewCount = GetNewCount();
            return base.Initialize();
        }

        public bool Unlock()
        {
            // A second Unlock returns false and raises no events.
            if (!IsLocked)
            {
                return false;
            }

            IsLocked = false;
            NewCount = GetNewCount();
            if (Unlocked != null)
                Unlocked.Invoke(this, EventArgs.Empty);
            return true;
        }

        protected virtual bool Equals(VehicleUpgradeColor other)
        {
            return object.Equals(VehicleSkin, other.VehicleSkin) && Index.Equals(other.Index);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The types must match exactly, so a subclass instance never equals a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((VehicleUpgradeColor)obj);
        }

        public override int GetHashCode()
        {
            // Any color without a skin hashes to 0, whatever its Index.
            return VehicleSkin == null ? 0 : VehicleSkin.GetHashCode() ^ Index.GetHashCode();
        }
    }
}
