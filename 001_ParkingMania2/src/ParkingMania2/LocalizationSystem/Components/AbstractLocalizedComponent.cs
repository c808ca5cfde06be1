/*
 * Base for components that pull text or other content from the active language and refresh when it
 * changes.
 */
using TMPro;

using UnityEngine;

namespace ParkingMania2.LocalizationSystem.Components
{
    public abstract class AbstractLocalizedComponent <TLocalizableComponent> : MonoBehaviour, ILocalizedComponent
    {
        private TLocalizableComponent _localizableComponent;

        /// <summary>
        /// Looks up the sibling component on first access and caches it for later calls.
        /// </summary>
        protected TLocalizableComponent LocalizableComponent
        {
            get
            {
                if (_localizableComponent == null)
                {
                    _localizableComponent = GetComponent<TLocalizableComponent>();
                }

                return _localizableComponent;
            }
        }

        /// <summary>
        /// Localizes before registering, so content is correct as soon as the component is enabled.
        /// Registration lets Localization call Localize again on every language change until
        /// OnDisable unregisters it.
        /// </summary>
        protected virtual void OnEnable()
        {
            Localize();
            Localization.Instance.RegisterComponent(this);
        }

        protected virtual void OnDisable()
        {
            Localization.Instance.UnregisterComponent(this);
        }

        public abstract void Localize();
    }
}
