using UnityEngine;
using Core;

/// <summary>
/// Subclasses override Setup and Cleanup; other code goes through Open and Close only.
/// </summary>
public abstract class Window : MonoBehaviour
{
    /// <summary>
    /// Call to open a window; do not call Setup manually.
    /// </summary>
    /// <param name="initData">Init data object (if any).</param>
    public void Open(object initData)
    {
        Setup(initData);
    }
    
    /// <summary>
    /// Call to close a window; do not call Cleanup manually.
    /// </summary>
    public void Close()
    {
        Cleanup();
        // Cleanup runs first so overrides still see the window's objects.
        Object.Destroy(gameObject);
    }

    /// <summary>
    /// Sets up the window's initial state and animates it in (right as it's created).
    /// </summary>
    /// <param name="initData">Init data object (if any).</param>
    protected virtual void Setup(object initData) { }

    /// <summary>
    /// Called right before the window gets destroyed; if animating out you must do it here.
    /// </summary>
    protected virtual void Cleanup() { }
}
