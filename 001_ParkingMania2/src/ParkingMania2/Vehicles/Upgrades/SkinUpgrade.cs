using System;
using UnityEngine;

namespace ParkingMania2.Vehicles.Upgrades
{
    /// <summary>
    /// Paint job: a body material made from the vehicle's own, and the colours to choose from.
    /// SecondColor and ButtonColors run parallel to Colors.
    /// </summary>
    public class SkinUpgrade : AbstractUpgrade
    {
        public event Action<SkinUpgrade, int> SelectedColorChanged;

        public Color[] Colors = new Color[0];
        public Color[] SecondColor = new Color[0];
        /// <summary>
        /// Colour of the choice button shown for each entry of Colors.
        /// </summary>
        public Color[] ButtonColors = new Color[0];
        /// <summary>
        /// Texture put on the created material; the source material's own is kept when null.
        /// </summary>
        public Texture SkinTexture;

        [SerializeField]
        private int _selectedColor;

        public int SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                if (_selectedColor != value)
                {
                    _selectedColor = value;
                    if (SelectedColorChanged != null)
                    {
                        SelectedColorChanged(this, value);
                    }
                }
            }
        }

        public Material UpgradeMaterial { get; private set; }

        /// <summary>
        /// Makes this skin's own copy of source, replacing one made before.
        /// </summary>
        public void CreateMaterial(Material source)
        {
            DestroyMaterial();
            UpgradeMaterial = Instantiate(source);
            if (SkinTexture != null)
            {
                UpgradeMaterial.mainTexture = SkinTexture;
            }
        }

        public void DestroyMaterial()
        {
            if (UpgradeMaterial != null)
            {
                Destroy(UpgradeMaterial);
            }
            UpgradeMaterial = null;
        }

        protected override void OnDestroy()
        {
            DestroyMaterial();
            base.OnDestroy();
        }
    }
}
