/*
 * Subclasses register named states with AddState. SwitchState then stops the current state's
 * coroutine by method name, runs its exit callback and starts the new state's coroutine. Only the
 * current name is stored, and the State is read back from the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class StateMachine : MonoBehaviour {
    private Dictionary<string, State> _states = new Dictionary<string, State>();
    private string _stateName = string.Empty;

    protected void AddState(string name, string coroutine, System.Action onExit = null) {
        State state = new State();
        state.Name = name;
        state.Coroutine = coroutine;
        state.OnExit = onExit;
        // Dictionary.Add throws if the same state name is registered twice.
        _states.Add(name, state);
    }

    protected void SwitchState(string stateName) {
        // Switching to the current state or to an unregistered name does nothing.
        if (stateName != _stateName && _states.ContainsKey(stateName)) {
            if (CurrentState != null) {
                StopCoroutine(CurrentState.Coroutine);

                if (CurrentState.OnExit != null) {
                    CurrentState.OnExit();
                }
            }
                
            State state = _states[stateName];
            StartCoroutine(state.Coroutine);
            _stateName = stateName;
        }
    }

    private State CurrentState {
        get { return !string.IsNullOrEmpty(_stateName) ? _states[_stateName] : null; }
    }
}
