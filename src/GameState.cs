using System.Collections;
using UnityEngine;

/// <summary>
/// Base class for all game states, so they can be iterated through.
/// Each state must be a prefab and passed in via the inspector, so it's easy to set init params right there.
/// </summary>
public abstract class GameState : MonoBehaviour
{
    /// <summary>
    /// Both run as coroutines on the state itself; the manager waits for each to finish before
    /// moving on.
    /// </summary>
    public abstract IEnumerator Load(object initData);
    public abstract IEnumerator Unload();
}
