using System.Collections.Generic;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.World;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Map widget showing the map render's texture, with elements T placed over it.
    /// WorldMapTextureScale is the size of one texture texel in this widget's units; it is
    /// recalculated on enable, on resize and when the render switches profile.
    /// </summary>
    public abstract class AbstractElementsMapWidget<T> : BaseWidget
        where T : MapElementWidget
    {
        #region Fields
        protected readonly List<T> _childElementsList = new List<T>();
        #endregion

        public Vector2 WorldMapTextureScale { get; protected set; }

        #region Unity

        protected override void OnEnable()
        {
            base.OnEnable();

            WorldMapRender.Instance.MapRenderSettingsSwitched += OnMapRenderSettingsSwitched;
            CalculateWorldMapTextureScale();
            UpdateChildTransforms();
        }

        protected override void OnDisable()
        {
            var worldMapRender = WorldMapRender.Instance;
            if (worldMapRender != null)
                worldMapRender.MapRenderSettingsSwitched -= OnMapRenderSettingsSwitched;

            base.OnDisable();
        }

        protected override void Start()
        {
            base.Start();
            CalculateWorldMapTextureScale();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            if (isActiveAndEnabled)
                CalculateWorldMapTextureScale();
        }

        #endregion

        /// <summary>
        /// Texels of the render texture to this widget's rect: a 512-wide rect over a 256-texel
        /// texture gives 2.
        /// </summary>
        protected virtual void CalculateWorldMapTextureScale()
        {
            var renderTexture = WorldMapRender.Instance.RenderTexture;
            if (renderTexture == null)
                return;

            Rect rect = RectTransform.rect;
            WorldMapTextureScale = new Vector2(rect.width / renderTexture.width, rect.height / renderTexture.height);
        }

        /// <summary>
        /// Collects the elements below the map (elements come and go with their views) and places
        /// each on it.
        /// </summary>
        public void UpdateChildTransforms()
        {
            _childElementsList.Clear();
            this.ForEachComponentInChildren<T>(_childElementsList.Add);

            foreach (var element in _childElementsList)
                element.SetMap(this, WorldMapTextureScale);
        }

        private void OnMapRenderSettingsSwitched(WorldMapRender.MapRenderSettings settings)
        {
            CalculateWorldMapTextureScale();
        }
    }
}
