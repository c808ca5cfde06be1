/*
 * Wraps a TutorialTransition and adds one more test: an event is accepted only when the wrapped
 * transition accepts it and a supplied predicate passes for the player's tutorial of the given
 * type. Processing and finishing go straight to the wrapped transition, whose initial and target
 * states are reused.
 */
using System;
using System.Collections;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    public class ConditionalTutorialTransition : AbstractTransition
    {
        public readonly Existing.TutorialType TutorialType;

        private TutorialTransition _nestedTransition;
        private readonly Func<Existing.Tutorial, bool> _conditionFunc;

        public ConditionalTutorialTransition(TutorialTransition nestedTransition, Existing.TutorialType tutorialType, Func<Existing.Tutorial, bool> conditionFunc) : base(nestedTransition.InitialState, nestedTransition.TargetState)
        {
            TutorialType = tutorialType;
            _conditionFunc = conditionFunc;
            _nestedTransition = nestedTransition;
        }

        public Existing.Tutorial Tutorial
        {
            // Looked up from the player's data on every access rather than cached, so the
            // predicate sees current progress.
            get { return PlayerManager.Instance.Player.Tutorials[TutorialType]; }
        }

        public override bool CanProcessEvent(IControlEvent controlEvent)
        {
            // The wrapped check runs first, so the predicate is never invoked for events that
            // transition rejects.
            return _nestedTransition.CanProcessEvent(controlEvent) && _conditionFunc.Invoke(Tutorial);
        }

        public override IEnumerator ProcessEvent(IControlEvent controlEvent)
        {
            return _nestedTransition.ProcessEvent(controlEvent);
        }

        public override void FinishEvent(IControlEvent controlEvent)
        {
            _nestedTransition.FinishEvent(controlEvent);
        }
    }
}
