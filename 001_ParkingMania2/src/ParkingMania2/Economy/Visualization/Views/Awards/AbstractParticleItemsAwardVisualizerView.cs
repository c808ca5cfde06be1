/*
 * Award visualizer views built in three layers: a generic award base, an items layer that forwards
 * item type, quantity and duration to its visualizer widget, and a particle layer that adds glow
 * images and a firework of item icons. The particle layer aims the firework at the target widget
 * inside a player item bar. It exposes events for bar showing and hiding, award application and
 * particle completion. Subclasses raise the first three through the protected Do methods, and the
 * firework tween's child completions raise the last one while the view is enabled.
 */
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Tweens;
using ParkingMania2.UGUI.Widgets;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
    public abstract class AbstractAwardVisualizerView<T>
        : AbstractVisualzerView<T>
        , IAbstractAwardVisualizerView
        where T : AbstractVisualizerWidget
    {
        #region Constructors

        protected AbstractAwardVisualizerView()
        {
        }

        #endregion

    }

    /// <summary>
    /// Each setter hands its value to _visualizer, the widget inherited from the visualizer base.
    /// </summary>
    public abstract class AbstractItemsAwardVisualizerView<V>
        : AbstractAwardVisualizerView<V>
        , IAbstractItemsAwardVisualizerView
        where V : AwardMessageVisualizerWidget
    {

        #region Constructors

        protected AbstractItemsAwardVisualizerView()
        {
        }

        #endregion

        #region Public interface

        public virtual void SetItemType(Economy.Items.ItemType itemType)
        {
            _visualizer.SetItemType(itemType);
        }

        public virtual void SetQuantity(long quantity)
        {
            _visualizer.SetQuantity(quantity);
        }

        public virtual void SetDuration(float duration)
        {
            _visualizer.SetDuration(duration);
        }

        #endregion

    }

    public abstract class AbstractParticleItemsAwardVisualizerView<V>
        : AbstractItemsAwardVisualizerView<V>
        , IParticleItemsAwardVisualizerView
        where V : AwardMessageVisualizerWidget
    {
        #region Datas

        /// <summary>
        /// Both glow images and the firework particles use the item's icon sprite, which is set in
        /// SetItemType.
        /// </summary>
        [SerializeField]
        protected Image _glowImage;

        [SerializeField]
        protected Image _overflowGlowImage;

        [SerializeField]
        protected FireworkTween _fireworkTween;

        #endregion

        #region Constructors

        protected AbstractParticleItemsAwardVisualizerView()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// ShowItemBar, HideItemBar and AwardApplied are raised only by the protected Do methods;
        /// ItemParticleAnimationCompleted comes from the firework tween.
        /// </summary>
        public event Action ShowItemBar;
        
        public event Action HideItemBar;

        public event Action AwardApplied;

        public event Action ItemParticleAnimationCompleted;

        #endregion

        #region MonoBehavior

        protected override void OnEnable()
        {
            base.OnEnable();

            // Subscribed in OnEnable and removed in OnDisable, so a disabled view reports no
            // particle completions.
            _fireworkTween.ChildAnimationCompleted += OnFireworkTweenChildAnimationCompleted;
        }

        protected override void OnDisable()
        {
            _fireworkTween.ChildAnimationCompleted -= OnFireworkTweenChildAnimationCompleted;

            base.OnDisable();
        }
        #endregion

        #region Public interface

        public override void SetItemType(Economy.Items.ItemType itemType)
        {
            base.SetItemType(itemType);

            // One icon lookup feeds the glow, overflow glow and particle sprites.
            ExtendedSprite glowSprite = UGUIRoot.Instance.SpriteManager.GetItemIconSprite(itemType);
            Sprite sprite = glowSprite.Sprite;

            _overflowGlowImage.sprite = _glowImage.sprite = sprite;

            _fireworkTween.ChangeParticleSprite(glowSprite.Sprite);
        }

        public override void SetQuantity(long quantity)
        {
            // The particle count is capped at 20: a quantity of 5 shows 5 particles and 150 shows
            // 20, while the full quantity still goes to the visualizer.
            _fireworkTween.SetParticleCount((int)Math.Min(quantity, 20));

            base.SetQuantity(quantity);
        }

        public virtual void SetItemContainerBar(IAbstractPlayerItemBarView view)
        {
            // The bar view must contain an ItemContainerTargetWidget among its children; that
            // widget's transform becomes the point the particles fly to.
            ItemContainerTargetWidget target = view.ToAbstractView().GetComponentInChildren<ItemContainerTargetWidget>();
            Transform targetTransform = target.transform;

            _fireworkTween.SetTargetPosition(targetTransform);
        }

        #endregion

        #region Protected interface

        protected virtual void DoShowItemBar()
        {
            // Handlers are checked for null before raising, so a view with no subscribers raises
            // nothing.
            if (ShowItemBar != null)
            {
                ShowItemBar();
            }
        }

        protected virtual void DoHideItemBar()
        {
            if (HideItemBar != null)
            {
                HideItemBar();
            }
        }

        protected virtual void DoAwardApplied()
        {
            if (AwardApplied != null)
            {
                AwardApplied();
            }
        }

        /// <summary>
        /// Runs once for each ChildAnimationCompleted the firework tween raises.
        /// </summary>
        protected virtual void OnFireworkTweenChildAnimationCompleted()
        {
            if (ItemParticleAnimationCompleted != null)
            {
                ItemParticleAnimationCompleted();
            }
        }

        #endregion
    }
}
