/*
 * Drives an orthographic top-down camera that renders the world map into a RenderTexture. It
 * switches between two serialized presets, world map and minimap, each setting zoom, road textures
 * and whether the grid and labels are shown. Awake registers the singleton, remembers the road
 * materials' starting textures and measures the map bounds once, and OnDestroy puts those textures
 * back. EnableCamera creates the texture that CalculateWorld2TextureScale and the resize step of
 * SetTextureSize need, since both skip without one. Map markers are kept in a dictionary keyed by
 * target object and recycled through a pool list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ParkingMania2.UGUI.Settings;
using ParkingMania2.Economy;
using ParkingMania2.Geometry;
using ParkingMania2.Economy.Visualization;

namespace ParkingMania2.UGUI.World
{
    public class WorldMapRender : MonoBehaviour
    {
        /// <summary>
        /// One preset, applied as a whole by ApplyMapRendererSettings; its values come from the
        /// Inspector and are read-only from code.
        /// </summary>
        [Serializable]
        public struct MapRenderSettings
        {
            [SerializeField]
            private RenderMapProfile _renderMapProfile;
            [SerializeField]
            private float _zoom;
            [SerializeField]
            private Texture _roadTexture;
            [SerializeField]
            private Texture _road2Texture;
            [SerializeField]
            private bool _gridActive;
            [SerializeField]
            private bool _labelsContainerActive;

            public RenderMapProfile RenderProfile { get { return _renderMapProfile; } }

            public float Zoom { get { return _zoom; } }

            public Texture RoadTexture { get { return _roadTexture; } }

            public Texture Road2Texture { get { return _road2Texture; } }

            public bool GridActive { get { return _gridActive; } }

            public bool LabelsContainerActive { get { return _labelsContainerActive; } }
        }

        /// <summary>
        /// Raised last in ApplyMapRendererSettings, after zoom, profile, road textures and
        /// container visibility are already in place.
        /// </summary>
        public event Action<MapRenderSettings> MapRenderSettingsSwitched;
        
        /// <summary>
        /// Raised by SetPosition and SetRelativePosition with the camera's new position, height
        /// included.
        /// </summary>
        public event Action<Vector3> WorldCameraPositionChanged;

        [SerializeField]
        private Transform _worldRenderRoot;

        [SerializeField]
        private Camera _worldCamera;
        
        [SerializeField]
        private Material _roadMaterial;

        [SerializeField]
        private Material _road2Material;

        [SerializeField]
        private Transform _grid;

        [SerializeField]
        private Transform _labelsContainer;

        [SerializeField]
        private Transform _areasContainer;

        [SerializeField]
        private Transform _markersContainer;

        [Header("WorldMap")]
        [SerializeField]
        private MapRenderSettings _worldMapRenderSettings;

        [Header("MiniMap")]
        [SerializeField]
        private MapRenderSettings _miniMapRenderSettings;

        [Header("")]
        [SerializeField]
        private GameObject _root;

        private static WorldMapRender _instance;

        private Bounds _worldMapBounds;

        /// <summary>
        /// Each target has at most one marker, because AddMarker ignores a target that is already
        /// present.
        /// </summary>
        private Dictionary<GameObject, MissionMarker> _objectMarkers = new Dictionary<GameObject, MissionMarker>(DefaultMarkersCapacity);
        /// <summary>
        /// Detached markers waiting for reuse; AddMarker takes from the end, while RemoveMarker and
        /// ClearMarkers put markers back.
        /// </summary>
        private List<MissionMarker> _markersPool = new List<MissionMarker>(DefaultMarkersCapacity);
        private const int DefaultMarkersCapacity = 10;

        /// <summary>
        /// Size used by the next CreateRenderTexture call; it starts at 1x1, and SetTextureSize
        /// keeps each side at least 1.
        /// </summary>
        private int _textureWidth = 1;
        private int _textureHeight = 1;

        /// <summary>
        /// Captured in Awake so that OnDestroy can restore the textures that
        /// ApplyMapRendererSettings overwrites on the road materials.
        /// </summary>
        private Texture _cacheRoadTexture;
        private Texture _cacheRoad2Texture;

        public static WorldMapRender Instance
        {
            get
            {
                // Falls back to a scene search when accessed before Awake or after OnDestroy
                // cleared it, and stays null if no instance exists.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<WorldMapRender>();
                }
                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// World units per texel along x and y, set only by CalculateWorld2TextureScale.
        /// </summary>
        public Vector2 World2Texture { get; private set; }

        public RenderMapProfile RenderProfile { get; private set; }

        public Camera WorldCamera
        {
            get { return _worldCamera; }
        }

        /// <summary>
        /// The camera's target texture, so assigning it redirects where the camera renders.
        /// </summary>
        public RenderTexture RenderTexture
        {
            get { return WorldCamera.targetTexture; }
            protected set { WorldCamera.targetTexture = value; }
        }

        /// <summary>
        /// Orthographic size, which is half the visible height in world units.
        /// </summary>
        public float Zoom
        {
            get { return WorldCamera.orthographicSize; }
        }

        public Bounds WorldMapBounds
        {
            get { return _worldMapBounds; }
        }

        /// <summary>
        /// Offset from the camera to the centre of the map bounds; it is zero when the camera sits
        /// over the centre.
        /// </summary>
        public Vector3 RelativePosition
        {
            get { return WorldMapBounds.center - WorldCamera.transform.position; }
        }

        public Transform LabelsContainer
        {
            get { return _labelsContainer; }
        }

        public Transform AreasContainer
        {
            get { return _areasContainer; }
        }

        void Awake()
        {
            Instance = this;

			_cacheRoadTexture = _roadMaterial.mainTexture;
			_cacheRoad2Texture = _road2Material.mainTexture;

			CalculateWorldMapBounds();
        }

        void OnDestroy()
        {
			_roadMaterial.mainTexture = _cacheRoadTexture;
			_road2Material.mainTexture = _cacheRoad2Texture;

			Instance = null;
        }

        public void SwitchToMiniMap()
        {
            ApplyMapRendererSettings(_miniMapRenderSettings);
            // Marker icons follow the preset: small on the minimap, big on the world map.
            SetMarkerIcons(false);
        }

        public void SwitchToWorldMap()
        {
            ApplyMapRendererSettings(_worldMapRenderSettings);
            SetMarkerIcons(true);
        }

        public void SetPosition(Vector3 pos)
        {
            // Only x and z move; the camera keeps its height.
            pos.y = WorldCamera.transform.position.y;
            WorldCamera.transform.position = pos;
            if (WorldCameraPositionChanged != null)
            {
                WorldCameraPositionChanged(WorldCamera.transform.position);
            }
        }

        public void SetToPlayerPosition()
        {
            var vehicle = WorldContainer.Instance.CurrentPlayerVehicle;
            // With no spawned vehicle, the stored position of the garage's selected vehicle is
            // used instead.
            SetPosition(vehicle != null
                            ? vehicle.transform.position
                            : PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Position.ToVector3());
        }

        /// <summary>
        /// Moves the camera by pos in x and z while keeping its height, then returns the new
        /// position flattened to y = 0. For example, with the camera at (10, 50, 10) and pos (2, 3,
        /// -1), the camera moves to (12, 50, 9) and the method returns (12, 0, 9).
        /// </summary>
        public Vector3 SetRelativePosition(Vector3 pos)
        {
            pos += WorldCamera.transform.position;
            pos.y = WorldCamera.transform.position.y;
            WorldCamera.transform.position = pos;
            if (WorldCameraPositionChanged != null)
            {
                WorldCameraPositionChanged(WorldCamera.transform.position);
            }
            pos.y = 0;
            return pos;
        }

        public void EnableCamera()
        {
            WorldCamera.enabled = true;
            // A fresh texture at the current size is made on each call, and it can be null if
            // creation failed.
            RenderTexture = CreateRenderTexture();
        }

        public void DisableCamera()
        {
            WorldCamera.enabled = false;
            if (RenderTexture != null)
            {
                // Frees the GPU memory before the reference is dropped.
                RenderTexture.Release();
                RenderTexture = null;
            }
        }

        bool IsPowerOfTwo(ulong x)
        {
            // A power of two has one set bit, so x & (x - 1) clears it to zero, as in 8 & 7 = 0,
            // whereas 6 & 5 = 4. Zero is excluded separately.
            return (x != 0) && ((x & (x - 1)) == 0);
        }

        public void SetTextureSize(int width, int height)
        {
            // Without non-power-of-two support, any other size falls back to 512x512. A negative
            // width cast to ulong is also not a power of two, so it falls back as well.
            if (SystemInfo.npotSupport == UnityEngine.NPOTSupport.None)
            {
                if (!IsPowerOfTwo((ulong)width) || !IsPowerOfTwo((ulong)height))
                {
                    TorralioLogger.ErrorFormat("system does not support non power of two textures: {0}x{1}, resized to screen sizes: {2}x{3}", width, height, 512, 512);
                    width = 512;
                    height = 512;
                }
            }

            // Zero or negative sizes become 1.
            _textureWidth = Mathf.Max(1, width);
            _textureHeight = Mathf.Max(1, height);

            if (RenderTexture != null)
            {
                // A created RenderTexture must be released before its size can change, so it is
                // released, resized and created again.
                RenderTexture.Release();
                RenderTexture.width = _textureWidth;
                RenderTexture.height = _textureHeight;
                RenderTexture.Create();
            }
        }

        public void EnableMapRoot()
        {
            SetMapRootVisible(true);
        }

        public void DisableMapRoot()
        {
            SetMapRootVisible(false);
        }

        public void ClearMarkers()
        {
            foreach (var m in _objectMarkers.Values)
            {
                // Each marker is detached and returned to the pool before the dictionary is
                // emptied.
                m.Detach();
                _markersPool.Add(m);
            }
            _objectMarkers.Clear();
        }

        public bool ContainsMarker(GameObject target)
        {
            return _objectMarkers.ContainsKey(target);
        }

        public void AddMarker(GameObject target, string type, int sortingOrder = 0)
        {
            if (_objectMarkers.ContainsKey(target)) return;

            // The pool grows by one marker only when it is empty.
            if (_markersPool.Count == 0) _markersPool.Add(new MissionMarker(_markersContainer));

            var m = _markersPool[_markersPool.Count - 1];
            _markersPool.RemoveAt(_markersPool.Count - 1);

            var mMarkerSettings = MapMarkerSettings.Instance.GetMarkerRenderSettings(type);
            // The icon size follows the current profile: big when the world map preset is active.
            m.Attach(target, mMarkerSettings.SmallIcon.Sprite, mMarkerSettings.BigIcon.Sprite, RenderProfile == RenderMapProfile.WorldMap, sortingOrder);

            _objectMarkers.Add(target, m);
        }

        public void RemoveMarker(GameObject target)
        {
            if (!_objectMarkers.ContainsKey(target)) return;

            var m = _objectMarkers[target];
            _objectMarkers.Remove(target);

            m.Detach();
            _markersPool.Add(m);
        }

        public void SetMarkerIcons(bool big)
        {
            foreach (var m in _objectMarkers.Values)
            {
                m.SetSize(big);
            }
        }

        void SetMapRootVisible(bool value)
        {
            _root.gameObject.SetActive(value);
        }

        void CalculateWorldMapBounds()
        {
            // Runs only from Awake, so later changes under the render root do not update the
            // bounds.
            _worldMapBounds = HelperFunctions.GetBounds(_worldRenderRoot, false, true, true);
        }

        public void CalculateWorld2TextureScale()
        {
            if (RenderTexture == null) return;

            // The visible view is 2 × orthographicSize × aspect wide and 2 × orthographicSize
            // high, each divided by the texture size. For example, size 100, aspect 2 and a
            // 400x200 texture give (1, 1).
            World2Texture = new Vector2(WorldCamera.orthographicSize * 2f * WorldCamera.aspect / RenderTexture.width, WorldCamera.orthographicSize * 2f / RenderTexture.height);
            TorralioLogger.Log("World2Texture " + World2Texture, null);
        }

        void ApplyMapRendererSettings(MapRenderSettings settings)
        {
            SetZoom(settings.Zoom);

            // Set before the event fires; AddMarker later reads it to choose the icon size.
            RenderProfile = settings.RenderProfile;

            _roadMaterial.mainTexture = settings.RoadTexture;
            _road2Material.mainTexture = settings.Road2Texture;

            _grid.gameObject.SetActive(settings.GridActive);
            _labelsContainer.gameObject.SetActive(settings.LabelsContainerActive);

            if (MapRenderSettingsSwitched != null)
            {
                MapRenderSettingsSwitched(settings);
            }
        }

        void SetZoom(float zoom)
        {
            WorldCamera.orthographicSize = zoom;
        }

        public void SetAspect(float aspect)
        {
            WorldCamera.aspect = aspect;

            // Passes the same aspect to both road shaders so they stay in step with the camera.
            _roadMaterial.SetFloat("_Aspect", aspect);
            _road2Material.SetFloat("_Aspect", aspect);
        }

        RenderTexture CreateRenderTexture()
        {
            // Uses half-float ARGB when the device supports it, otherwise the default format, with
            // no depth buffer.
            var result = new RenderTexture(_textureWidth, _textureHeight, 0, SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf) ? RenderTextureFormat.ARGBHalf : RenderTextureFormat.Default);
            result.filterMode = FilterMode.Bilinear;
            result.antiAliasing = 2;

            result.Create();
            // Returns null when the GPU allocation failed, which leaves the camera with no target.
            if (!result.IsCreated())
                return null;

            return result;
        }
    }
}
