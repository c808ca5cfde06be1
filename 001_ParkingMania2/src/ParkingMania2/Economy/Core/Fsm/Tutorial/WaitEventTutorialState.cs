using System.Collections;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;
using ParkingMania2.UGUI;
using UnityEngine;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;

    /// <summary>
    /// Waits for an event of type T for the given seconds. When the time is up first, the step
    /// sends a WaitTutorialControlEvent, so the tutorial can go on the other way.
    /// </summary>
    public class WaitEventTutorialState<T> : TutorialState where T : IControlEvent
    {
        private readonly float _waitTime;

        public WaitEventTutorialState(TutorialType tutorialType, float waitTime, IFiniteStateMachine nestedFsm = null, bool canProcessReturn = false)
            : base(tutorialType, nestedFsm, canProcessReturn)
        {
            _waitTime = waitTime;
        }

        public override bool CanFinishTutorialState(IControlEvent controlEvent)
        {
            return controlEvent is T || controlEvent is WaitTutorialControlEvent;
        }

        public override void StartTutorialState(IControlEvent controlEvent)
        {
            UGUIRoot.Instance.StartCoroutine(IEWait());
        }

        private IEnumerator IEWait()
        {
            yield return new WaitForSeconds(_waitTime);

            if (IsActive)
                GameEventSystem.Instance.AddEvent(new WaitTutorialControlEvent());
        }
    }
}
