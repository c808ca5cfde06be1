/*
 * Shows a sprite marker that follows a target GameObject, inside a "Marker" object created under a
 * given parent. Attach links the marker to a target and subscribes through UniRx to the target's
 * enable, disable and position changes. Detach disposes those subscriptions and hides the marker.
 * Destroy detaches and then destroys the marker object.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace ParkingMania2.UGUI.World
{
    public class MissionMarker
    {
        /// <summary>
        /// Scale used with the small sprite. BigScale is the scale used with the big sprite.
        /// </summary>
        private const float SmallScale = 60;
        private const float BigScale = 30;

        private GameObject _target;
        private Sprite _smallSprite;
        private Sprite _bigSprite;

        private GameObject _objRoot;
        private SpriteRenderer _marker;

        private int _sortingOrder;

        private CompositeDisposable _disposables;

        public MissionMarker(Transform Parent)
        {
            _disposables = new CompositeDisposable(3);

            _objRoot = new GameObject("Marker");
            _objRoot.transform.parent = Parent;
            _objRoot.transform.localPosition = Vector3.zero;
            // Sets the world rotation to 90° about x, so the sprite lies flat.
            _objRoot.transform.rotation = Quaternion.Euler(new Vector3(90f, 0, 0));
            _objRoot.transform.localScale = Vector3.one * SmallScale;
            _objRoot.layer = Parent.gameObject.layer;

            _marker = _objRoot.AddComponent<SpriteRenderer>();
            _marker.enabled = false;
        }

        public bool IsAttached
        {
            get { return _target != null; }
        }

        public void SetSize(bool big)
        {
            _marker.sprite = big ? _bigSprite : _smallSprite;
            _marker.transform.localScale = Vector3.one * (big ? BigScale : SmallScale);
        }

        /// <summary>
        /// Ignored while a target is already attached, so call Detach first to retarget.
        /// </summary>
        public void Attach(GameObject target, Sprite smallSprite, Sprite bigSprite, bool big, int sortingOrder = 0)
        {
            if (IsAttached)
            {
                return;
            }

            _target = target;
            _smallSprite = smallSprite;
            _bigSprite = bigSprite;

            _marker.enabled = _target.activeInHierarchy;
            // This must be set before SetSize and UpdatePosition, because UpdatePosition reads it.
            _sortingOrder = sortingOrder;

            SetSize(big);

            UpdatePosition();

            _target.OnEnableAsObservable().Subscribe(x => { _marker.enabled = true; }).AddTo(_disposables);
            _target.OnDisableAsObservable().Subscribe(x => { _marker.enabled = false; }).AddTo(_disposables);
            // ObserveEveryValueChanged checks the position each frame and fires only when it
            // differs.
            _target.transform.ObserveEveryValueChanged(x => x.position).Subscribe(x => { UpdatePosition(); }).AddTo(_disposables);
        }

        private void UpdatePosition()
        {
            var position = _target.transform.position;
            // The y coordinate is replaced by the sorting order, so markers stack by height rather
            // than following the target's height.
            position.y = _sortingOrder;
            _marker.transform.localPosition = position;
        }

        public void Detach()
        {
            // CompositeDisposable.Clear disposes the subscriptions and leaves the collection
            // usable for the next Attach.
            if (_disposables.Count > 0)
            {
                _disposables.Clear();
            }
            _marker.sprite = null;
            _target = null;
            _marker.enabled = false;
        }

        public void Destroy()
        {
            if (IsAttached)
            {
                Detach();
            }

            if (_marker != null)
            {
                // The renderer lives on the root object created in the constructor, so this
                // removes the whole marker.
                GameObject.Destroy(_marker.gameObject);
                _marker = null;
            }
        }
    }
}
