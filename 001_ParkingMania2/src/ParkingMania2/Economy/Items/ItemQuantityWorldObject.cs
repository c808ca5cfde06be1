/*
 * World item that wraps an ItemQuantity with a position, an angle and an optional holder. The
 * Owner setter and UpdateTime share _detachedTime: it resets whenever the item becomes attached or
 * detached and grows only while the item is free, so ExpireRemainTime counts down from
 * DetachTimeLimit. Events report position changes, changes to the self-attach flag, ticks of the
 * expiry timer and general changes. Register and Unregister carry the wrapped ItemQuantity into
 * and out of the same container.
 */
using System;
using FullSerializer;
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// An item lying in the world or held by an owner (vehicle, parking place). While it lies
    /// free its detached time runs; it expires when that reaches DetachTimeLimit.
    /// </summary>
    [fsObject]
    public class ItemQuantityWorldObject : AbstractEntity, IWorldObject, IExpiring, IChangable<EventArgs>, ITimeDependent
    {
        /// <summary>
        /// Accumulated deltaTime while the item has no owner; it is reset to 0 on every attach or
        /// detach.
        /// </summary>
        public float _detachedTime;
        public IItemQuantityHolder _owner;
        private bool _canBeAttachedSelf;

        public ItemQuantityWorldObject()
        {
            // An infinite limit means a free item never expires until DetachTimeLimit is set to a
            // finite value.
            DetachTimeLimit = float.PositiveInfinity;
        }

        public ItemQuantityWorldObject(ItemQuantity itemQuantity) : this()
        {
            ItemQuantity = itemQuantity;
        }

        public ItemQuantity ItemQuantity { get; set; }

        public Vector3g Position { get; set; }

        public float Angle { get; set; }

        public float X { get { return Position.X; } }
        public float Y { get { return Position.Y; } }
        public float Z { get { return Position.Z; } }

        /// <summary>
        /// Slot index on the owning vehicle, set when the vehicle arranges its items.
        /// </summary>
        public int VehicleSlot { get; set; }

        public float DetachTimeLimit { get; set; }

        /// <summary>
        /// Setting an owner attaches the item; clearing it restarts the detached time.
        /// </summary>
        [fsIgnore]
        public IItemQuantityHolder Owner
        {
            get { return _owner; }
            set
            {
                // Only a switch between null and non-null resets the timer; handing the item
                // straight from one owner to another keeps _detachedTime.
                if (_owner == null && value != null || _owner != null && value == null)
                    _detachedTime = 0f;
                _owner = value;
            }
        }

        public bool IsAttached
        {
            get { return _owner != null; }
        }

        [fsIgnore]
        public bool CanBeAttachedSelf
        {
            get { return _canBeAttachedSelf; }
            set
            {
                // The event fires only on an actual change, so setting the same value twice
                // notifies once.
                if (_canBeAttachedSelf != value)
                {
                    _canBeAttachedSelf = value;
                    if (CanBeAttachedChanged != null)
                        CanBeAttachedChanged(value);
                }
            }
        }

        public float ExpireRemainTime
        {
            // With limit 30 and 12 elapsed this gives 18; at 35 elapsed it clamps to 0. Attached
            // items report infinity.
            get { return IsAttached ? float.PositiveInfinity : Math.Max(0f, DetachTimeLimit - _detachedTime); }
        }

        public event Action<IWorldObject, Vector3g, float> BeforePositionChanged;
        public event Action<bool> CanBeAttachedChanged;
        public event EventHandler<EventArgs> ExpireRemainTimeChanged;
        public event EventHandler<EventArgs> Changed;

        /// <summary>
        /// True when the item may be picked up now and fits into the vehicle.
        /// </summary>
        public bool CanBeAttached(VehicleSaleInfo vehicleSaleInfo)
        {
            // The cheap flags are checked first, so CanAdd runs only for a free, pickable item and
            // a non-null vehicle.
            return CanBeAttachedSelf && !IsAttached && vehicleSaleInfo != null && vehicleSaleInfo.CanAdd(ItemQuantity);
        }

        public void SetPosition(Vector3g position, float angle)
        {
            // Handlers run before the new values are stored, so they can compare the current
            // Position and Angle with the incoming ones.
            if (BeforePositionChanged != null)
                BeforePositionChanged(this, position, angle);

            Position = position;
            Angle = angle;
        }

        public void UpdateTime(float deltaTime)
        {
            // Counting stops once the item has expired, but the last step can overshoot: limit 10,
            // time 9.5 and delta 1 give 10.5, which ExpireRemainTime clamps to 0.
            if (IsAttached || ExpireRemainTime <= 0f)
                return;

            _detachedTime += deltaTime;
            if (ExpireRemainTimeChanged != null)
                ExpireRemainTimeChanged(this, EventArgs.Empty);
        }

        public void Change()
        {
            Change(EventArgs.Empty);
        }

        public void Change(EventArgs args)
        {
            if (Changed != null)
                Changed(this, args);
        }

        public override void Register(IEntityContainer container)
        {
            base.Register(container);
            // ItemQuantity must be set before registering, because the parameterless constructor
            // leaves it null.
            ItemQuantity.Register(container);
        }

        public override void Unregister(IEntityContainer container)
        {
            // Unregisters in the reverse order of Register.
            ItemQuantity.Unregister(container);
            base.Unregister(container);
        }
    }
}
