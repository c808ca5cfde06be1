/*
 * Tracks a UI scale factor and the canvas reference and current screen resolutions, raising an
 * event whenever one of them changes. It is a singleton: Awake sets the static instance, OnDestroy
 * clears it, and Instance falls back to a scene search. Because of [ExecuteInEditMode] it also
 * runs in the editor, and it recomputes all three values in Start, in every LateUpdate, in Reset
 * and in OnValidate. The property setters compare the new value with the old one and raise their
 * event only when it differs. Every update reads UGUIRoot.Instance for the canvas scale factor and
 * the reference resolution.
 */
using System;
using ParkingMania2.UGUI.Extension;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Managers
{
    /// <summary>
    /// Менеджер работы с DPI
    /// </summary>
    [ExecuteInEditMode]
    public class DpiManager: MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Cached singleton, set by Awake, cleared by OnDestroy and filled on demand by Instance.
        /// </summary>
        private static DpiManager _instance;

        /// <summary>
        /// Exposed only through EditorDpi; CurrentDpi uses the override field below instead.
        /// </summary>
        [SerializeField] [Header("DPI")] private int _editorDpi = 96;
        [SerializeField] private int _baseDPI = 326;
        /// <summary>
        /// In the editor this value replaces Screen.dpi. Setting it to 0 makes the editor fall
        /// through to Screen.dpi.
        /// </summary>
        [SerializeField] private int _editorOverrideDpi = 326;
        /// <summary>
        /// Last resort when the earlier sources give 0. Unity's Screen.dpi reports 0 when the
        /// device DPI is unknown.
        /// </summary>
        [SerializeField] private int _fallbackDpi = 96;
        
        private float _scaleFactor;
        private float _canvasScaleFactor;
        private Vector2 _baseScreenResolution;
        private Vector2 _currentScreenResolution;

        #endregion

        #region Events

        /// <summary>
        /// Событие изменения параметра масштабирования
        /// </summary>
        public event Action ScaleFactorChanged;

        /// <summary>
        /// Событие изменения физического разрешения базового разрешения экрана
        /// </summary>
        public event Action BaseScreenPhysicalSizeChanged;

        /// <summary>
        /// Событие изменения разрешения текущего настоящего физического разрешения устройства
        /// </summary>
        public event Action CurrentScreenPhysicalSizeChanged;

        #endregion
        #region Properties

        /// <summary>
        /// Синглтон, ссылка на разрешение DPI в эдиторе (для анализа расчетов вывода UI с учетом DPI)
        /// </summary>
        public static DpiManager Instance
        {
            get
            {
                if(_instance == null)
                {
                    // Searches the scene when no instance is cached yet, for example before Awake
                    // has run. It returns null if there is no such object in the scene.
                    _instance = FindObjectOfType<DpiManager>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Возвращает DPI эдитора
        /// </summary>
        public float EditorDpi
        {
            get
            {
                return _editorDpi;
            }
        }

        /// <summary>
        /// Возвращает базовый DPI (оригинальный во время дизайна)
        /// </summary>
        public float BaseDpi
        {
            get
            {
                return _baseDPI;
            }
        }

        /// <summary>
        /// Возвращает текущий DPI
        /// </summary>
        public float CurrentDpi
        {
            get
            {
                float dpi = 0;

                // Precedence is: the editor override (editor only), then Screen.dpi, then the
                // fallback. For example, outside the editor on a device whose Screen.dpi is 0, the
                // default fields give 96.
                if(Application.isEditor)
                {
                    dpi = _editorOverrideDpi;
                }

                if (dpi == 0)
                {
                    dpi = Screen.dpi;
                }

                if (dpi == 0)
                {
                    dpi = _fallbackDpi;
                }

                return dpi;
            }
        }

        /// <summary>
        /// Получает разрешение устройства, до которого нужно привести графику 
        /// </summary>
        public float ScaleFactor
        {
            get
            {
                return _scaleFactor;
            }

            protected set
            {
                // Changes smaller than float.Epsilon count as no change, so the per-frame
                // recomputation raises ScaleFactorChanged only when the value really differs.
                if (Math.Abs(_scaleFactor - value) > float.Epsilon)
                {
                    _scaleFactor = value;
                    DoScaleFactorChanged();
                }
            }
        }

        /// <summary>
        /// Возвращает разрешение экрана, на базе которого строится дизайн окон
        /// </summary>
        public Vector2 BaseScreenResolution
        {
            get
            {
                return _baseScreenResolution;
            }

            protected set
            {
                // Only a differing value is stored and reported, so calling this every frame does
                // not flood subscribers.
                if (_baseScreenResolution != value)
                {
                    _baseScreenResolution = value;
                    DoBaseScreenResolutionChanged();
                }
            }
        }

        /// <summary>
        /// Возвращает разрешение текущего экрана устройства
        /// </summary>
        public Vector2 CurrentScreenResolution
        {
            get
            {
                return _currentScreenResolution;
            }

            protected set
            {
                if (_currentScreenResolution != value)
                {
                    _currentScreenResolution = value;
                    DoCurrentScreenResolutionChanged();
                }
            }
        }

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            _instance = this;
        }

        void Start()
        {
            // Computes the initial values once the scene has started; each setter raises its event
            // only if the value differs from the stored one.
            UpdateScaleFactor();
            UpdateBaseResolution();
            UpdateCurrentResolution();
        }

        void LateUpdate()
        {
            // Polls after every frame's Update, so changes in canvas scale or screen size are
            // picked up within one frame without any other callback.
            UpdateScaleFactor();
            UpdateBaseResolution();
            UpdateCurrentResolution();
        }

        private void OnDestroy()
        {
            _instance = null;
        }

        private void Reset()
        {
            // Reset and OnValidate run in the editor when the component is reset or an inspector
            // value changes, so edited DPI fields take effect at once. Like the runtime updates,
            // they read UGUIRoot.Instance.
            UpdateScaleFactor();
            UpdateBaseResolution();
            UpdateCurrentResolution();
        }

        private void OnValidate()
        {
            UpdateScaleFactor();
            UpdateBaseResolution();
            UpdateCurrentResolution();
        }

        #endregion

        #region Methods
       
        private void UpdateScaleFactor()
        {
            // Example: a canvas scaleFactor of 2 with CurrentDpi 326 and BaseDpi 326 gives 0.5 × 1
            // = 0.5. A canvas scaleFactor of 1 with CurrentDpi 163 also gives 0.5. Float division
            // by a zero canvas scale factor yields infinity.
            ScaleFactor = (1 / GetCanvasScaleFactor()) * CurrentDpi / BaseDpi;
        }

        private void UpdateBaseResolution()
        {
            BaseScreenResolution = GetBaseScreenResolution();
        }

        private void UpdateCurrentResolution()
        {
            CurrentScreenResolution = GetCurrentScreenResolution();
        }

        private void DoScaleFactorChanged()
        {
            // Invokes subscribers synchronously from inside the property setter, after the new
            // value has been stored. The null check skips the call when nobody is subscribed.
            if (ScaleFactorChanged != null)
            {
                ScaleFactorChanged();
            }
        }

        private void DoBaseScreenResolutionChanged()
        {
            if (BaseScreenPhysicalSizeChanged != null)
            {
                BaseScreenPhysicalSizeChanged();
            }
        }

        private void DoCurrentScreenResolutionChanged()
        {
            if (CurrentScreenPhysicalSizeChanged != null)
            {
                CurrentScreenPhysicalSizeChanged();
            }
        }

        private static Vector2 GetCurrentScreenResolution()
        {
            return UGUITools.GetScreenResolution();
        }

        private static Vector2 GetBaseScreenResolution()
        {
            // The CanvasScaler's reference resolution is the resolution the window layouts were
            // designed for.
            return UGUIRoot.Instance.CanvasScaler.referenceResolution;
        }

        private static float GetCanvasScaleFactor()
        {
            return UGUIRoot.Instance.Canvas.scaleFactor;
        }

        /// <summary>
        /// Получает физический размер (дз) по указанному разрешению в DPI
        /// </summary>
        private Vector2 GetPhysicalSize(Vector2 resolution, float dpi)
        {
            // Divides component by component: a resolution of (652, 1304) at 326 DPI gives (2, 4),
            // which is inches when the resolution is in pixels.
            return resolution/dpi;
        }

        #endregion
    }
}
