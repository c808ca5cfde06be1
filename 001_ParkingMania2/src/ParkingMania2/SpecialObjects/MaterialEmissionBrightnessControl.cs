/*
 * Drives the _EmissionBrightness shader value on every renderer under this object, inactive ones
 * included, through one shared MaterialPropertyBlock, leaving the materials themselves unchanged.
 * Setting Emission writes the value and pushes the block to all renderers. ClearProperties removes
 * the override so they fall back to their material values.
 */
using UnityEngine;

namespace ParkingMania2.SpecialObjects
{
    public class MaterialEmissionBrightnessControl : MonoBehaviour
    {
        private MaterialPropertyBlock _materialProperty;
        private int _emissionID;
        private Renderer[] _renderers;

        public float Emission
        {
            set
            {
                _materialProperty.SetFloat(_emissionID, value);
                UpdateProperties();
            }
        }

        private void Awake()
        {
            _materialProperty = new MaterialPropertyBlock();
            _renderers = GetComponentsInChildren<Renderer>(true);
            _emissionID = Shader.PropertyToID("_EmissionBrightness");
        }

        private void UpdateProperties()
        {
            for (int i = 0; i < _renderers.Length; ++i)
                _renderers[i].SetPropertyBlock(_materialProperty);
        }

        public void ClearProperties()
        {
            for (int i = 0; i < _renderers.Length; ++i)
                _renderers[i].SetPropertyBlock(null);
        }
    }
}
