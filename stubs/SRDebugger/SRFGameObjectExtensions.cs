// Stand-in for SRF: GameObject helpers.
using UnityEngine;

namespace SRF
{
    public static class SRFGameObjectExtensions
    {
        /// <summary>
        /// Destroys the component of type T on the object, if it has one.
        /// </summary>
        public static void RemoveComponentIfExists<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            if (component != null)
                Object.Destroy(component);
        }
    }
}
