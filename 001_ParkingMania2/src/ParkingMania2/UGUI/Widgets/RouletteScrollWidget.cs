/*
 * A ScrollRect that works as a spinning roulette through a small state machine. In Preview it
 * drifts at a fixed speed. A press switches it to Drag, where the content follows the pointer with
 * rubber-band damping. Release turns the drag into a clamped fling, or StartRandomMovement
 * launches a random one, and either enters Movement. Movement ends in Finished once the base
 * inertia brings velocity to zero. MovementStarted and MovementFinished fire when the state is
 * entered, and every frame the deceleration rate is tuned to the current speed.
 */
namespace ParkingMania2.UGUI.Widgets
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using UnityEngine.Events;


    public class RouletteScrollWidget : ScrollRect
    {
        #region Types
        /// <summary>
        /// Nothing in this class leaves Finished, so every transition runs forward except Drag,
        /// which falls back to Preview when the press ends without a drag.
        /// </summary>
        protected enum RouletteScrollWidgetState
        {
            Preview,
            Drag,
            Movement,
            Finished
        }
        #endregion

        #region Non-public variables
        /// <summary>
        /// Used only when the release velocity is near zero, to turn the rubber displacement into a
        /// fling speed.
        /// </summary>
        private const float SPRING_VELOCITY_MULTIPLIER = 20f;
        private const float VELOCITY_MULTIPLIER = 10f;

        /// <summary>
        /// The drift speed in Preview, reapplied every frame so the base inertia never slows it.
        /// </summary>
        private static readonly Vector2 PREVIEW_STATE_SPEED = Vector2.right * 50f;

        private const float DESELERATION_RATE_START = 0.125f;
        private const float DESELERATION_RATE_END = 0.025f;
        /// <summary>
        /// Magnitude bounds, in units per second, for every fling and every random spin.
        /// </summary>
        private const float MIN_VELOCITY = 5000f;
        private const float MAX_VELOCITY = 15000f;

        private Vector2 _pointerStartLocalPosition = Vector2.zero;
        private Vector2 _contentStartAnchoredPosition = Vector2.zero;
        private RouletteScrollWidgetState _state;
        private float _decelerationRate;
        #endregion

        #region Public variables
        public UnityEvent MovementStarted;
        public UnityEvent MovementFinished;
        #endregion

        #region Properties
        /// <summary>
        /// DoStateChanged runs only on a real change, so setting the same state again fires no
        /// event and resets no velocity.
        /// </summary>
        protected RouletteScrollWidgetState State
        {
            get
            {
                return this._state;
            }
            set
            {
                if (this._state.Equals(value) == false)
                {
                    this._state = value;
                    this.DoStateChanged();
                }
            }
        }
        /// <summary>
        /// Holds the press event that started Drag, so LateUpdate can see when that press stops
        /// being eligible for a click.
        /// </summary>
        protected PointerEventData InitializePotentialDrag
        {
            get;
            set;
        }
        #endregion

        #region Non-public methods
        /// <summary>
        /// Damped displacement that approaches viewSize but never reaches it, with the sign kept.
        /// Example: a pull of 100 with viewSize 1000 gives 100 * 0.55 / 1000 = 0.055, then 1 - 1 /
        /// 1.055 ≈ 0.0521, times 1000 ≈ 52 units.
        /// </summary>
        protected float RubberDelta(float overStretching, float viewSize)
        {
            return (1 - (1 / ((Mathf.Abs(overStretching) * 0.55f / viewSize) + 1))) * viewSize * Mathf.Sign(overStretching);
        }
        protected void DoStateChanged()
        {
            switch (this.State)
            {
                case RouletteScrollWidgetState.Preview:
                {
                    this.velocity = RouletteScrollWidget.PREVIEW_STATE_SPEED;
                    break;
                }
                case RouletteScrollWidgetState.Drag:
                {
                    this.velocity = Vector2.zero;
                    break;
                }
                case RouletteScrollWidgetState.Movement:
                {
                    this.MovementStarted.Invoke();
                    break;
                }
                case RouletteScrollWidgetState.Finished:
                {
                    this.MovementFinished.Invoke();
                    break;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Makes both events non-null, so DoStateChanged can invoke them without checks.
            if (this.MovementStarted == null)
                this.MovementStarted = new UnityEvent();
            if (this.MovementFinished == null)
                this.MovementFinished = new UnityEvent();
        }
        protected override void LateUpdate()
        {
            base.LateUpdate();
            // Once the stored press is no longer eligible for a click, Drag is either kept or
            // dropped back to Preview.
            if (this.InitializePotentialDrag != null && this.InitializePotentialDrag.eligibleForClick == false)
                this.OnUninitializePotentialDrag(this.InitializePotentialDrag);

            switch (this.State)
            {
                case RouletteScrollWidgetState.Preview:
                {
                    this.velocity = RouletteScrollWidget.PREVIEW_STATE_SPEED;
                    break;
                }
                case RouletteScrollWidgetState.Drag:
                {
                    break;
                }
                case RouletteScrollWidgetState.Movement:
                {
                    // The state only changes at exact zero, so Finished waits until the base
                    // inertia has fully stopped the content.
                    if (this.velocity == Vector2.zero)
                        this.State = RouletteScrollWidgetState.Finished;
                    break;
                }
                case RouletteScrollWidgetState.Finished:
                {
                    break;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException();
                }
            }

            // The rate is 0.125 at 15000 speed and 0.025 at rest; at 7500 it is 0.075. Mathf.Lerp
            // clamps t, so speeds above MAX_VELOCITY stay at 0.125. A higher rate keeps more
            // velocity per second, so fast spins coast longer and slow spins settle quickly.
            this.decelerationRate =
                    Mathf.Lerp(DESELERATION_RATE_START, DESELERATION_RATE_END,
                            (RouletteScrollWidget.MAX_VELOCITY - this.velocity.magnitude) / RouletteScrollWidget.MAX_VELOCITY);
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            // Drag events outside the Drag state are ignored, so the base class never starts its
            // own scrolling then.
            if (this.State != RouletteScrollWidgetState.Drag)
                return;
            base.OnBeginDrag(eventData);

            this._pointerStartLocalPosition = Vector2.zero;
            // Stores the pointer start point, in viewport local space, and the content start
            // position; OnDrag and OnEndDrag measure from these.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.viewport, eventData.position, eventData.pressEventCamera, out this._pointerStartLocalPosition);
            this._contentStartAnchoredPosition = this.content.anchoredPosition;
        }
        public override void OnDrag(PointerEventData eventData)
        {
            if (this.State != RouletteScrollWidgetState.Drag)
                return;
            base.OnDrag(eventData);

            Vector2 localCursor;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(this.viewport, eventData.position, eventData.pressEventCamera, out localCursor) == false)
                return;

            // The content is placed from its start position plus a damped pointer offset, and this
            // replaces whatever base.OnDrag applied.
            Vector2 pointerDelta = localCursor - this._pointerStartLocalPosition;
            Vector2 position = Vector2.zero;
            if (this.horizontal == true)
                position.x = this.RubberDelta(pointerDelta.x, this.viewport.rect.width);
            if (this.vertical == true)
                position.y = this.RubberDelta(pointerDelta.y, this.viewport.rect.height);

            this.SetContentAnchoredPosition(this._contentStartAnchoredPosition + position);
        }
        public override void OnEndDrag(PointerEventData eventData)
        {
            if (this.State != RouletteScrollWidgetState.Drag)
                return;
            base.OnEndDrag(eventData);

            Vector2 localCursor;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(this.viewport, eventData.position, eventData.pressEventCamera, out localCursor) == false)
                return;

            Vector2 pointerDelta = localCursor - this._pointerStartLocalPosition;
            // The base velocity is kept unless its speed is below 10 (squared magnitude 100). In
            // that case the fling comes from the rubber pull, reversed and scaled by 20. When both
            // axes are enabled, the vertical result replaces the horizontal one. Example: a
            // horizontal pull of 100 in a 1000-wide viewport gives 52 * 20 = 1043, then times 10 =
            // 10426, which is inside the 5000..15000 clamp. A zero vector stays zero, because its
            // normalized form is zero.
            Vector2 newVelocity = this.velocity;
            // calculate velocity from rubber
            if (newVelocity.sqrMagnitude < 100f)
            {
                if (this.horizontal == true)
                    newVelocity = Vector2.left * this.RubberDelta(pointerDelta.x, this.viewport.rect.width) * SPRING_VELOCITY_MULTIPLIER;
                if (this.vertical == true)
                    newVelocity = Vector2.down * this.RubberDelta(pointerDelta.y, this.viewport.rect.height) * SPRING_VELOCITY_MULTIPLIER;
            }
            // apply velocity
            newVelocity *= VELOCITY_MULTIPLIER;
            // limit velocity
            newVelocity = newVelocity.normalized * Mathf.Clamp(newVelocity.magnitude, RouletteScrollWidget.MIN_VELOCITY, RouletteScrollWidget.MAX_VELOCITY);
            this.velocity = newVelocity;

            // Entering Movement fires MovementStarted. LateUpdate then waits for velocity to reach
            // zero.
            this.State = RouletteScrollWidgetState.Movement;
        }

        public void StartRandomMovement()
        {
            // Ignored while the user holds the content or once the spin has finished. A call
            // during Movement restarts the spin with a new velocity.
            if (this.State == RouletteScrollWidgetState.Drag || this.State == RouletteScrollWidgetState.Finished)
                return;
            // Normalising (1, 1) after zeroing the disabled axes gives a unit direction. The
            // integer Random.Range(0, 2) returns 0 or 1, which becomes a sign of -1 or 1, and the
            // speed is drawn from MIN_VELOCITY..MAX_VELOCITY.
            Vector2 newVelocity = Vector2.one;
            if (this.horizontal == false)
                newVelocity.x = 0;
            if (this.vertical == false)
                newVelocity.y = 0;

            // apply velocity
            newVelocity = newVelocity.normalized * (UnityEngine.Random.Range(0, 2) * 2 - 1) * UnityEngine.Random.Range(MIN_VELOCITY, MAX_VELOCITY);
            this.velocity = newVelocity;

            this.State = RouletteScrollWidgetState.Movement;
        }

        /// <summary>
        /// A press is only captured in Preview, so a press during Movement or Finished neither
        /// stops the spin nor starts a drag.
        /// </summary>
        public override void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (this.State == RouletteScrollWidgetState.Preview)
            {
                this.InitializePotentialDrag = eventData;
                this.State = RouletteScrollWidgetState.Drag;
                base.OnInitializePotentialDrag(eventData);
            }
        }
        /// <summary>
        /// If a real drag is under way the state stays Drag; otherwise the press was a tap and the
        /// widget returns to Preview. The stored event is cleared only when the state is Drag.
        /// </summary>
        protected virtual void OnUninitializePotentialDrag(PointerEventData eventData)
        {
            if (this.State == RouletteScrollWidgetState.Drag)
            {
                this.State = this.InitializePotentialDrag.dragging == true
                        ? RouletteScrollWidgetState.Drag
                        : RouletteScrollWidgetState.Preview;
                this.InitializePotentialDrag = null;
            }
        }
        #endregion
    }
}
