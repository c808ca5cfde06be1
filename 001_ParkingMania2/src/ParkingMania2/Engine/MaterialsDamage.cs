/*
 * Looks up a damage multiplier for a physic material from an inspector-set table.
 */
using UnityEngine;

namespace ParkingMania2.Engine
{
	public class MaterialsDamage : MonoBehaviour {
        [System.Serializable]
        private class MaterialDamage
        {
            public PhysicMaterial PhysMaterial;
            public float DamageMultiplier;
        }

        [SerializeField]
        private MaterialDamage[] _mats;

        public float GetDamageMultiplier(PhysicMaterial mat)
        {
            foreach(var c in _mats)
            {
                if(c.PhysMaterial == mat)
                {
                    return c.DamageMultiplier;
                }
            }

            // The first matching entry wins. A material with no entry gets a neutral 1.
            return 1.0f;
        }
    }
}
