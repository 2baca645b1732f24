/*
 * Holds a state's name, its coroutine method name and an optional exit callback.
 */
using System;

public class State {
    public string Name;
    public string Coroutine;
    public Action OnExit;
}
