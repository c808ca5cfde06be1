// Small replacement for UniRx, written from the game's calls: trigger components that turn message methods into observables.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        /// <summary>Unit on every click of the button while subscribed.</summary>
        public static IObservable<Unit> OnClickAsObservable(this Button button) =>
            System.Reactive.Linq.Observable.Create<Unit>(observer =>
            {
                UnityEngine.Events.UnityAction call = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(call);
                return System.Reactive.Disposables.Disposable.Create(() => button.onClick.RemoveListener(call));
            });
    }
}

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        static T GetOrAddTrigger<T>(GameObject gameObject) where T : Component
        {
            var trigger = gameObject.GetComponent<T>();
            if (trigger == null) trigger = gameObject.AddComponent<T>();
            return trigger;
        }

        /// <summary>
        /// Unlike UniRx, which returns an empty observable for a null component or GameObject, this
        /// stub reads component.gameObject with no check.
        /// </summary>
        public static IObservable<Unit> OnEnableAsObservable(this Component component) => OnEnableAsObservable(component.gameObject);
        public static IObservable<Unit> OnEnableAsObservable(this GameObject gameObject) => GetOrAddTrigger<ObservableEnableTrigger>(gameObject).Enabled;
        public static IObservable<Unit> OnDisableAsObservable(this Component component) => OnDisableAsObservable(component.gameObject);
        public static IObservable<Unit> OnDisableAsObservable(this GameObject gameObject) => GetOrAddTrigger<ObservableEnableTrigger>(gameObject).Disabled;

        public static IObservable<Unit> OnBecameInvisibleAsObservable(this Component component) =>
            GetOrAddTrigger<ObservableVisibleTrigger>(component.gameObject).Invisible;

        public static IObservable<PointerEventData> OnPointerDownAsObservable(this Component component) =>
            GetOrAddTrigger<ObservablePointerTrigger>(component.gameObject).PointerDown;
        public static IObservable<PointerEventData> OnPointerUpAsObservable(this Component component) =>
            GetOrAddTrigger<ObservablePointerTrigger>(component.gameObject).PointerUp;
        public static IObservable<PointerEventData> OnPointerEnterAsObservable(this Component component) =>
            GetOrAddTrigger<ObservablePointerTrigger>(component.gameObject).PointerEnter;
        public static IObservable<PointerEventData> OnPointerExitAsObservable(this Component component) =>
            GetOrAddTrigger<ObservablePointerTrigger>(component.gameObject).PointerExit;
    }

    /// <summary>Pushes the GameObject's OnEnable and OnDisable.</summary>
    public class ObservableEnableTrigger : MonoBehaviour
    {
        /// <summary>
        /// The subjects in this stub never complete. In UniRx, a trigger completes its streams when
        /// its GameObject is destroyed.
        /// </summary>
        internal readonly Subject<Unit> Enabled = new Subject<Unit>();
        internal readonly Subject<Unit> Disabled = new Subject<Unit>();

        void OnEnable() => Enabled.OnNext(Unit.Default);
        void OnDisable() => Disabled.OnNext(Unit.Default);
    }

    /// <summary>Pushes OnBecameInvisible, which the renderers of the GameObject receive.</summary>
    public class ObservableVisibleTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> Invisible = new Subject<Unit>();

        void OnBecameInvisible() => Invisible.OnNext(Unit.Default);
    }

    /// <summary>Pushes the pointer events the event system sends to the GameObject.</summary>
    public class ObservablePointerTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        internal readonly Subject<PointerEventData> PointerDown = new Subject<PointerEventData>();
        internal readonly Subject<PointerEventData> PointerUp = new Subject<PointerEventData>();
        internal readonly Subject<PointerEventData> PointerEnter = new Subject<PointerEventData>();
        internal readonly Subject<PointerEventData> PointerExit = new Subject<PointerEventData>();

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) => PointerDown.OnNext(eventData);
        void IPointerUpHandler.OnPointerUp(PointerEventData eventData) => PointerUp.OnNext(eventData);
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) => PointerEnter.OnNext(eventData);
        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) => PointerExit.OnNext(eventData);
    }

    /// <summary>Disposes what AddTo(gameObject) gave it when the GameObject is destroyed.</summary>
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        readonly CompositeDisposable _onDestroy = new CompositeDisposable();

        public void AddDisposableOnDestroy(IDisposable disposable) => _onDestroy.Add(disposable);

        void OnDestroy() => _onDestroy.Dispose();
    }

    /// <summary>Only its message argument is used: the game's StateMachineBehaviour sends it with SendMessage.</summary>
    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        public class OnStateMachineInfo
        {
            public Animator Animator { get; private set; }
            public int StateMachinePathHash { get; private set; }

            public OnStateMachineInfo(Animator animator, int stateMachinePathHash)
            {
                Animator = animator;
                StateMachinePathHash = stateMachinePathHash;
            }
        }
    }
}
