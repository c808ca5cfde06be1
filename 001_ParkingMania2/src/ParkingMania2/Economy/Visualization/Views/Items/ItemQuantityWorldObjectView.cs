/*
 * Represents an item lying in the 3D world as a cargo object that the player's vehicle can pick
 * up. It shows an attach button only while the presenter allows attaching and the current player
 * vehicle is inside the trigger. Clicking that button raises Attached, and the cargo's drop and
 * position events are passed on as Detached and PositionChanged. The model shows a box or a
 * garbage mesh depending on the item type. Subscriptions made in OnEnable are removed in
 * UnsubscribeAndHide, which runs both on disable and in DestroyView.
 */
using System;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Items;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.UGUI.World;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Items
{
    public class ItemQuantityWorldObjectView : AbstractView, IItemQuantityWorldObjectView
    {
        public Cargo Cargo;
        public UI_WorldObjectButton WorldObjectButton;
        public Transform BoxTransform;
        public Transform GarbageTransform;

        public event Action Detached;
        public event Action Attached;
        public event Action<Vector3g, float> PositionChanged;

        /// <summary>
        /// Set by the presenter through SetAttachButtonActive. It is one of the two conditions that
        /// UpdateAttachButton checks.
        /// </summary>
        private bool _canBeAttached;

        protected override IEntityPresenter CreatePresenter()
        {
            return new ItemQuantityWorldObjectPresenter(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            WorldObjectButton.OnButtonClick += OnWorldObjectClick;

            Cargo.Dropped += OnCargoDropped;
            Cargo.PositionChanged += OnCargoPositionChanged;

            // Putting the rigidbody to sleep stops physics from moving the cargo until a collision
            // or force wakes it.
            if (Cargo != null && Cargo.CachedRigidbody != null)
            {
                Cargo.CachedRigidbody.Sleep();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            UnsubscribeAndHide();
        }

        private void UnsubscribeAndHide()
        {
            WorldObjectButton.Hide();

            WorldObjectButton.OnButtonClick -= OnWorldObjectClick;
            if (Cargo != null && Cargo.CachedRigidbody != null)
            {
                Cargo.CachedRigidbody.Sleep();
            }

            Cargo.Dropped -= OnCargoDropped;
            Cargo.PositionChanged -= OnCargoPositionChanged;
        }

        public void SetIsKinematic(bool isKinematic)
        {
            Cargo.CachedRigidbody.isKinematic = isKinematic;
        }

        public void SetIsAttached(bool isAttached)
        {
        }

        public void SetAttachButtonActive(bool canBeAttached)
        {
            _canBeAttached = canBeAttached;
            UpdateAttachButton();
        }

        public void SetPosition(Vector3g position, float angle)
        {
            transform.localPosition = new Vector3(position.X, position.Y, position.Z);
        }

        public void SetItemType(ItemType itemType)
        {
            // Exactly one of the two models is active: garbage shows GarbageTransform, and any
            // other type shows BoxTransform.
            BoxTransform.gameObject.SetActive(itemType != ItemType.Garbage);
            GarbageTransform.gameObject.SetActive(itemType == ItemType.Garbage);
        }

        public void SetQuantity(long quantity)
        {
        }

        protected override DestroyWhenInvisible DestroyWhenInvisibleComponent => GetComponent<DestroyWhenInvisible>();

        /// <summary>
        /// Returns true when the collider passes the vehicle-layer test and belongs to the vehicle
        /// that WorldContainer reports as the current player vehicle. Colliders of other vehicles
        /// return false.
        /// </summary>
        private bool IsPlayerCollider(Collider collider)
        {
            if ((collider.gameObject.layer & Layers.LayerVehicles) == 0)
            {
                return false;
            }

            var vehicle = collider.GetComponentInParent<Vehicle>();
            return vehicle != null && vehicle == WorldContainer.Instance.CurrentPlayerVehicle;
        }

        /// <summary>
        /// Set and cleared by the trigger callbacks. It is the other condition for showing the
        /// attach button.
        /// </summary>
        private bool _isNearPlayer;

        /// <summary>
        /// Colliders that do not belong to the player are ignored, so other vehicles cannot show
        /// the button.
        /// </summary>
        private void OnTriggerEnter(Collider collider)
        {
            if (!IsPlayerCollider(collider))
            {
                return;
            }

            _isNearPlayer = true;
            UpdateAttachButton();
        }

        private void OnTriggerExit(Collider collider)
        {
            if (!IsPlayerCollider(collider))
            {
                return;
            }

            _isNearPlayer = false;
            UpdateAttachButton();
        }

        /// <summary>
        /// The button is shown at a zero offset when both flags hold and hidden otherwise, so
        /// clearing either flag hides it.
        /// </summary>
        private void UpdateAttachButton()
        {
            if (_canBeAttached && _isNearPlayer)
            {
                WorldObjectButton.Show(Vector3.zero);
            }
            else
            {
                WorldObjectButton.Hide();
            }
        }

        private void OnWorldObjectClick(UI_WorldObjectButton uiWorldObjectButton)
        {
            Attached?.Invoke();
        }

        private void OnCargoDropped(Cargo cargo, CargoPlatform cargoPlatform)
        {
            Detached?.Invoke();
        }

        private void OnCargoPositionChanged(Vector3g position, float angle)
        {
            PositionChanged?.Invoke(position, angle);
        }

        /// <summary>
        /// The attach permission is cleared and the subscriptions are removed before the base class
        /// destroys the view.
        /// </summary>
        public override void DestroyView(bool andDisable = false)
        {
            _canBeAttached = false;
            UnsubscribeAndHide();
            base.DestroyView(andDisable);
            _canBeAttached = false;
        }
    }
}
