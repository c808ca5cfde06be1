/*
 * A state machine holds a list of states and a current state. Control events go through
 * ProcessEvent or ProcessReturn, each of which returns a bool, while SetCurrentState switches
 * state directly. AfterStateChanged fires with two states, and Update, Activate and Deactivate
 * drive the machine's lifecycle.
 */
using ParkingMania2.Economy.Core.Fsm;
using System;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Core.Fsm {

    public interface IFiniteStateMachine {

        bool InTransition { get; }

        bool CanProcessReturn { get; }

        bool InTransitionSelf { get; }

        bool CanProcessReturnSelf { get; }

        List<IState> States { get; }

        IState CurrentState { get; }

        event Action<IState, IState> AfterStateChanged;

        bool ProcessReturn(ParkingMania2.Events.IControlEvent controlEvent);

        bool ProcessEvent(ParkingMania2.Events.IControlEvent controlEvent);

        bool SetCurrentState(IState state);

        void Update();

        void Activate();

        void Deactivate();

    }

}
