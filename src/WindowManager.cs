using UnityEngine;
using System.Collections.Generic;
using Core;

/// <summary>
/// Holds at most one window per layer; open requests are queued and applied in the next Update so
/// prefabs are not created during a UI event.
/// </summary>
public class WindowManager : MonoBehaviour
{
    /// <summary>
    /// Different kind of windows available within the application.
    /// Each window layer can only hold one window at a time right now.
    /// </summary>
    public enum WindowLayer
    {
        Screen,
        Popup,
        Blocker,
    }

    /// <summary>
    /// We only allow one window in each layer, so this is the window stack that keeps track of which one it is.
    /// </summary>
    private Dictionary<WindowLayer, Window> _windowStack = new Dictionary<WindowLayer, Window>();

    /// <summary>
    /// Keeps track of our layer game objects.
    /// </summary>
    private Dictionary<WindowLayer, GameObject> _windowContainers = new Dictionary<WindowLayer, GameObject>();

    /// <summary>
    /// Stores the windows to open, but at the moment we handle them in the update loop so we don't accidentally instantiate during an UI event!
    /// </summary>
    private Queue<WindowInfo> _windowsToOpen = new Queue<WindowInfo>();

    /// <summary>
    /// Used to organize our windows by depth (latest all the way at 0,0,0), and ensures the generated prefabs don't overlap.
    /// </summary>
    private const int LayerDepth = 20;

    /// <summary>
    /// Prefab path.
    /// </summary>
    private const string PrefabDirectory = "Prefabs/_UI/";

    public static WindowManager Instance { get; private set; }

    public Camera MainCamera { get; private set; }

    private void Awake()
    {
        Instance = this;

        DontDestroyOnLoad (gameObject);
        MainCamera = Utils.FindComponent<Camera>(gameObject);

        // Create all our layer containers .
        foreach (WindowLayer layer in System.Enum.GetValues(typeof(WindowLayer)))
        {
            // Seeding every layer with null is what makes ShowWindow and CloseWindow accept it; a
            // missing key counts as an unknown layer.
            _windowStack[layer] = null;

            GameObject container = Utils.AddChild(MainCamera.gameObject);
            // Names carry the layer number, e.g. "1. Popup".
            container.name = string.Format("{0}. {1}", (int)layer, layer.ToString());

            _windowContainers[layer] = container;
        }

        // Stays disabled while nothing is queued, so Update runs only after OpenWindow enables it.
        enabled = false; // disable until we need it
    }

    private void Update()
    {
        // If we have windows to open, open them now, in the order asked.
        while (_windowsToOpen.Count > 0)
        {
            ShowWindow(_windowsToOpen.Dequeue());
        }
        enabled = false;
    }

    public void OpenWindow(WindowLayer layer, string name, object initData = null)
    {
        Report ("OpenWindow: layer = {0}, name = {1}", layer, name);
        // Requests made before the next Update are all shown, in turn.
        _windowsToOpen.Enqueue(new WindowInfo { Layer = layer, Name = name, InitData = initData});
        enabled = true;
    }

    public void CloseWindow(WindowLayer layer)
    {
        if (_windowStack.ContainsKey(layer))
        {
            if (_windowStack[layer] != null)
            {
                Report ("CloseWindow: {0}", layer);
                // The stack entry is left in place; once the object is destroyed, Unity's null
                // check treats it as empty.
                _windowStack[layer].Close();
            }
        }
    }

    public void CloseAllWindows()
    {
        Report ("CloseAllWindows");
        var layers = System.Enum.GetValues( typeof(WindowLayer) );
        foreach ( WindowLayer layer in layers ) CloseWindow( layer );
    }   

    private void ShowWindow(WindowInfo info)
    {
        Report ("ShowWindow");
        if (_windowStack.ContainsKey(info.Layer))
        {
            // The old window closes before the new prefab is loaded, even if that load then fails.
            if (_windowStack[info.Layer] != null)
            {
                // Blow away the existing window.
                _windowStack[info.Layer].Close();
            }

            // E.g. layer Popup, name "Settings" gives "Prefabs/_UI/Popups/Settings"; the layer
            // name plus "s" must match the Resources folder.
            string path = string.Format("{0}{1}s/{2}", PrefabDirectory, info.Layer.ToString(), info.Name);
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab != null)
            {
                GameObject go = Utils.AddChild(_windowContainers[info.Layer], prefab);
                if (go != null)
                {
                    go.name = info.Name; // remove "(clone)" added by Unity
                    Window window = go.GetComponent<Window>();
                    if (window != null)
                    {
                        Report ("OpenWindow: SUCCESS!! layer = {0}, name = {1}", info.Layer, info.Name);

                        // Offsets are Screen 0, Popup 20, Blocker 40, so later layers draw above
                        // earlier ones while a window's own panel depths stay below 20.
                        int depth = LayerDepth * (int)info.Layer;
                        // Set the new window to the latest depth now that we've added it.
                        List<UIPanel> allChildrenPanels = Utils.FindAllComponents<UIPanel>(go);
                        for (int i = 0; i < allChildrenPanels.Count; ++i)
                        {
                            allChildrenPanels[i].depth += depth;
                        }

                        // Recorded only when a Window component exists; otherwise the instance
                        // stays in the container and CloseWindow cannot reach it.
                        _windowStack[info.Layer] = window;
                        // Setup runs after depths are offset and the window is registered, so it
                        // sees final depths.
                        window.Open(info.InitData); // initialize window with data (if any)
                    }
                    else
                    {
                        Core.Debug.LogWarning("WindowManager.OpenWindow: failed to find window component; layer = {0}, name = {1}", info.Layer, info.Name);
                    }
                }
            }
            else
            {
                Core.Debug.LogWarning("WindowManager.OpenWindow: failed to load prefab; layer = {0}, name = {1}, path = {2}", info.Layer, info.Name, path);
            }
        }
        else
        {
            Core.Debug.LogWarning("WindowManager.OpenWindow: tried to open window on layer that's not in our dictionary; layer = {0}, name = {1}", info.Layer, info.Name);
        }
    }

    private static void Report(string message, params object[] args)
    {
        Core.Debug.Log("[WindowManager] " + message, args);
    }

    /// <summary>
    /// Stores window data to be opened.
    /// </summary>
    public class WindowInfo
    {
        public WindowLayer Layer;
        public string Name;
        public object InitData;
    }
}
