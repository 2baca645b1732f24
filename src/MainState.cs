/*
 * Front-end state: Load switches to the frontend scene and requests the main screen, and Unload
 * closes the window on each WindowManager layer.
 */
using System.Collections;
using UnityEngine;

public class MainState : GameState
{
    private const string SceneName = "1_frontend";

    public override IEnumerator Load(object initData)
    {
        Application.LoadLevel(SceneName);
        // OpenWindow only queues this request, so the window appears on WindowManager's next
        // Update.
        WindowManager.Instance.OpenWindow(WindowManager.WindowLayer.Screen, "MainScreen");
        yield break;
    }

    public override IEnumerator Unload()
    {
        WindowManager.Instance.CloseAllWindows();
        yield break;
    }
}
