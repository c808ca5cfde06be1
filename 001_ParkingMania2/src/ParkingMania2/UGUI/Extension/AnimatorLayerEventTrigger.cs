/*
 * Forwards sub-state-machine enter and exit callbacks, when enabled by the serialized flags, to
 * the animator's GameObject as OnStateMachineEnter/OnStateMachineExit messages carrying UniRx
 * OnStateMachineInfo.
 */
using UnityEngine;
using UniRx.Triggers;

namespace ParkingMania2.UGUI.Extension
{
  public class AnimatorLayerEventTrigger : StateMachineBehaviour
  {
    [SerializeField]
    private bool _sendMachineEnterEvents;
    [SerializeField]
    private bool _sendMachineExitEvents;

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
      if (_sendMachineEnterEvents)
      {
        // SendMessage calls the matching method on every component of that GameObject; with the
        // default options Unity logs an error if no component receives it.
        animator.gameObject.SendMessage("OnStateMachineEnter",
                                        new ObservableStateMachineTrigger.OnStateMachineInfo(animator, stateMachinePathHash));
      }
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
      if (_sendMachineExitEvents)
      {
        animator.gameObject.SendMessage("OnStateMachineExit",
                                        new ObservableStateMachineTrigger.OnStateMachineInfo(animator, stateMachinePathHash));
      }
    }
  }
}
