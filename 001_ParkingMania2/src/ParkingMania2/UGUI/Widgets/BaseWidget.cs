/*
 * Base for UI widgets that caches its RectTransform, AnimatorStateSaver and CanvasGroup lookups.
 * Interactable and BlocksRaycasts read and write the CanvasGroup, which is added on first use if
 * the object has none. Tutorial tooltip targets default to a single TooltipTutorialTargetWidget on
 * this object, built on first request and cached.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets.Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ParkingMania2.UGUI.Widgets
{
    public class BaseWidget : UIBehaviour, IBaseWidget
    {
        /// <summary>
        /// This is not serialized, so it stays empty until GetTooltipTutorialTargets fills it at
        /// runtime.
        /// </summary>
        [System.NonSerialized]
        protected ITooltipTutorialTarget[] _tooltipTutorialTargets;

        private AnimatorStateSaver _animatorStateSaver;
        private RectTransform _rectTransform;
        private CanvasGroup _canvasGroup;
        
        public AnimatorStateSaver AnimatorStateSaver
        {
            get
            {
                if (_animatorStateSaver == null)
                {
                    _animatorStateSaver = GetComponent<AnimatorStateSaver>();
                }
                
                return _animatorStateSaver;
            }
        }
        
        public RectTransform RectTransform
        {
            get
            {
                if (_rectTransform == null)
                {
                    _rectTransform = GetComponent<RectTransform>();
                }
                
                return _rectTransform;
            }
        }

        /// <summary>
        /// Reading this, even through Interactable or BlocksRaycasts, adds a CanvasGroup when none
        /// exists.
        /// </summary>
        public CanvasGroup CanvasGroup
        {
            get
            {
                if (_canvasGroup == null)
                {
                    _canvasGroup = GetComponent<CanvasGroup>();
                }

                if (_canvasGroup == null)
                {
                    _canvasGroup = gameObject.AddComponent<CanvasGroup>();
                }
                
                return _canvasGroup;
            }
        }
        
        public bool Interactable
        {
            get => CanvasGroup.interactable;
            set => CanvasGroup.interactable = value;
        }
        
        public bool BlocksRaycasts
        {
            get => CanvasGroup.blocksRaycasts;
            set => CanvasGroup.blocksRaycasts = value;
        }

        /// <summary>
        /// These explicit interface members expose Unity's gameObject and transform through
        /// IBaseWidget.
        /// </summary>
        GameObject IBaseWidget.gameObject => gameObject;
        Transform IBaseWidget.transform => transform;

        /// <summary>
        /// Awake primes the caches, but the getters still look the components up if they are used
        /// before Awake runs.
        /// </summary>
        protected override void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _animatorStateSaver = GetComponent<AnimatorStateSaver>();
            
            base.Awake();
        }
        
        /// <summary>
        /// This returns null if an override yields no targets.
        /// </summary>
        public virtual ITooltipTutorialTarget GetTooltipTutorialTarget()
        {
            return GetTooltipTutorialTargets().FirstOrDefault();
        }

        public virtual IEnumerable<ITooltipTutorialTarget> GetTooltipTutorialTargets()
        {
            // The array is built once via GetOrCreateComponent and reused on later calls.
            return _tooltipTutorialTargets ??= new ITooltipTutorialTarget[]
            {
                gameObject.GetOrCreateComponent<TooltipTutorialTargetWidget>()
            };
        }
    }
}
