/*
 * Gameplay state whose Load finishes at once and whose Unload closes the window on each
 * WindowManager layer.
 */
using System.Collections;
using UnityEngine;

public class GameplayState : GameState
{
    public override IEnumerator Load(object initData)
    {
        yield break;
    }
    
    public override IEnumerator Unload()
    {
        WindowManager.Instance.CloseAllWindows();
        yield break;
    }
}
