/*
 * A state has outgoing transitions, an optional nested machine, active flags and activation
 * events; AddTransition and SetNestedFsm build it up.
 */
using System;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Core.Fsm {
    public interface IState {
        IFiniteStateMachine NestedFsm { get; }

        List<ITransition> Transitions { get; }

        bool CanProcessReturn { get; }

        /// <summary>
        /// This flag can be set, unlike IsActive.
        /// </summary>
        bool IsActiveInHierarchy { get; set; }

        bool IsActive { get; }

        event Action OnActivate;
        event Action OnDeactivate;
        
        void AddTransition(ITransition transition);

        void SetNestedFsm(IFiniteStateMachine fsm);

        void Activate();

        void Deactivate();
    }
}
