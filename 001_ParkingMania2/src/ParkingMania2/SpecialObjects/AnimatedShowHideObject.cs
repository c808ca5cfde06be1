/*
 * Plays a pop-in animation when the parent object becomes active and a vanishing animation when it
 * is deactivated. Start subscribes to the parent's enable and disable events, then moves
 * HideObject and HideParticles under one shared scene root so they stay active after the parent is
 * switched off. On disable, HideObject takes the target's pose and rises, spins, shrinks and glows
 * over HideTime, then the particles burst where it ended. Starting either animation completes the
 * other at once, and each field is cleared by its completion callback, so a non-null value means
 * that animation is running.
 */
using System;
using DG.Tweening;
using ParkingMania2.MissionLogic.Helpers;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace ParkingMania2.SpecialObjects
{
    public class AnimatedShowHideObject : MonoBehaviour
    {
        private const float ShowTime = 2.0f;
        private const String RootName = "AnimatedShowHideObjectRoot";

        private static Transform AnimatedShowHideObjectRoot;

        public float HideTime = 1.0f;
        public float HideHeight = 2.0f;
        public float HideRotation = 10.0f;
        public float Emission = 2.0f;
        public float HideScale = 0.5f;
        public Ease PositionEase = Ease.OutQuart;
        public Ease RotationEase = Ease.OutQuart;
        public Ease ScaleEase = Ease.InBack;
        public Ease EmissionEase = Ease.OutSine;
        public ParticleVisualizer HideParticles;
        public MaterialEmissionBrightnessControl HideObject;
        public Transform TargetTransform;

        private Sequence _hideSequence;
        private Tweener _enableTweener;
        private Vector3 _defaultScale;
        private Transform _parent;
        private CompositeDisposable _disposables = new CompositeDisposable();

        void Start()
        {
            if (AnimatedShowHideObjectRoot == null)
                AnimatedShowHideObjectRoot = new GameObject(RootName).transform;

            _parent = transform.parent;

            // Without a parent no subscriptions are made and the hide effects are left where they
            // are.
            if (_parent == null)
                return;


            _parent.OnEnableAsObservable().Subscribe(x => OnParentEnable()).AddTo(_disposables);
            _parent.OnDisableAsObservable().Subscribe(x => OnParentDisable()).AddTo(_disposables);

            _defaultScale = transform.localScale;

            HideParticles.transform.parent = AnimatedShowHideObjectRoot;
            HideObject.transform.parent = AnimatedShowHideObjectRoot;
            HideObject.gameObject.SetActive(false);

            // A parent that was already active has passed its enable event before Start, so the
            // show animation is started by hand.
            if (_parent.gameObject.activeInHierarchy)
                OnParentEnable();
        }

        private void OnDestroy()
        {
            _disposables.Dispose();

            if(_enableTweener != null)
                TweenExtensions.Kill(_enableTweener);
            if(HideParticles != null)
                Destroy(HideParticles.gameObject, HideTime + HideParticles.ParticleInstance.duration);
            if(HideObject != null)
                Destroy(HideObject.gameObject, HideTime);
        }

        private void OnParentEnable()
        {
            // Animation still playing
            if (_enableTweener != null)
                return;

            // Hide animation not finished
            if (_hideSequence != null)
                TweenExtensions.Complete(_hideSequence);

            // Completing a hide sequence above ran its callback, hiding HideObject and firing the
            // particles; from zero scale the object then grows elastically back to its saved scale
            // over ShowTime.
            transform.localScale = Vector3.zero;
            _enableTweener = transform.DOScale(_defaultScale, ShowTime)
                .SetEase(Ease.OutElastic).OnComplete(OnEnableComplete);
        }

        private void OnParentDisable()
        {
            // hide animation still playing
            if (_hideSequence != null)
                return;

            // enable animation not finished
            if(_enableTweener != null)
                TweenExtensions.Complete(_enableTweener);

            if (HideObject == null)
                return;
            
            HideObject.gameObject.SetActive(true);
            HideObject.transform.rotation = TargetTransform.rotation;
            HideObject.transform.position = TargetTransform.position;
            // The shared root is created at the origin with unit scale, so copying the target's
            // world scale gives HideObject the same visible size.
            HideObject.transform.localScale = TargetTransform.lossyScale;

            //Set rotation
            Vector3 rotation = TargetTransform.rotation.eulerAngles;
            // Adds whole turns: with HideRotation 10 the end angle is 3600 degrees past the start,
            // and FastBeyond360 below spins through all ten turns instead of taking the shortest
            // path.
            rotation.y += 360.0f * HideRotation;

            // Joined tweens run together, so the rise, spin, shrink and emission ramp from 0 to
            // Emission all take HideTime.
            _hideSequence = DOTween.Sequence()
                .Join(HideObject.transform.DOMoveY(HideObject.transform.position.y + HideHeight, HideTime, false).SetEase(PositionEase))
                .Join(HideObject.transform.DORotate(rotation, HideTime, RotateMode.FastBeyond360).SetEase(RotationEase))
                .Join(HideObject.transform.DOScale(HideScale, HideTime).SetEase(ScaleEase))
                .Join(DOTween.To(x => HideObject.Emission = x, 0.0f, Emission, HideTime).SetEase(EmissionEase))
                .OnComplete(OnHideAnimationComplete);
        }

        private void OnEnableComplete()
        {
            _enableTweener = null;
        }

        private void OnHideAnimationComplete()
        {
            HideObject.gameObject.SetActive(false);
            _hideSequence = null;

            HideParticles.transform.position = HideObject.transform.position;
            HideParticles.ParticleInstance.Play();
        }

    }
}
