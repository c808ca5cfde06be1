using System;
using System.Linq;

namespace ParkingMania2.Economy
{
    /// <summary>
    /// Abstract class for all entities
    /// </summary>
    public abstract class AbstractEntity : IEntity
    {
        /// <summary>
        /// Toggled by Initialize and Uninitialize; their return values report whether the state
        /// actually changed.
        /// </summary>
        protected bool _initialized = false;

        /// <summary>
        /// Invokes after entity registered
        /// </summary>
        public event Action<IEntity> Registered;

        /// <summary>
        /// Invokes after entity unregistered
        /// </summary>
        public event Action<IEntity> Unregistered;

        /// <summary>
        /// Unique id of entity, set in save service time of registration,
        /// or when new object created
        /// </summary>
        public virtual string Id { get; set; }

        /// <summary>
        /// set id of entity
        /// </summary>
        public virtual void SetId(string id)
        {
            this.Id = id;
        }

        /// <summary>
        /// Register entity in container, and call event
        /// </summary>
        public virtual void Register(IEntityContainer container)
        {
            // For a new id the container's Registered event fires before this entity's own.
            container.RegisterModel(this);
            if (Registered != null)
                Registered(this);
        }

        /// <summary>
        /// Unregister entity from container, and call event
        /// </summary>
        public virtual void Unregister(IEntityContainer container)
        {
            // The entity's own Unregistered fires after the container has removed it and destroyed
            // its views.
            container.UnregisterModel(this);
            if (Unregistered != null)
                Unregistered(this);
        }

        public virtual bool Initialize()
        {
            // Returns true only for the first call since the last Uninitialize, so overrides can
            // skip repeated setup.
            if (_initialized)
                return false;

            _initialized = true;
            return true;
        }

        public virtual bool Uninitialize()
        {
            // Returns false when not initialized, so overrides can skip repeated teardown.
            if (!_initialized)
                return false;

            _initialized = false;
            return true;
        }

        public virtual bool IsInitialized
        {
            get { return _initialized; }
        }
    }
}
