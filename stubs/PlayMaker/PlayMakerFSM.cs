// Small replacement for PlayMaker, written from the game's calls: the component (global namespace, as in PlayMaker) that runs an Fsm in the player loop.
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Starts its Fsm before the first Update and updates it every frame while enabled. Disabling leaves the
/// active state; enabling again restarts from the start state.
/// </summary>
public class PlayMakerFSM : MonoBehaviour
{
    [SerializeField]
    private Fsm _fsm = new Fsm();

    [System.NonSerialized]
    private bool _started;

    public Fsm Fsm { get { return _fsm; } }

    public static PlayMakerFSM FindFsmOnGameObject(GameObject go, string fsmName)
    {
        foreach (var fsm in go.GetComponents<PlayMakerFSM>())
        {
            if (fsm.Fsm.Name == fsmName)
                return fsm;
        }
        return null;
    }

    private void Awake()
    {
        _fsm.Owner = this;
    }

    private void Start()
    {
        _started = true;
        _fsm.Owner = this;
        _fsm.Start();
    }

    private void OnEnable()
    {
        if (_started)
            _fsm.Start();
    }

    private void OnDisable()
    {
        _fsm.Stop();
    }

    private void Update()
    {
        _fsm.Update();
    }
}
