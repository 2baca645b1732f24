// Stand-in for NGUI's UICamera: the touch dispatcher on the scene's UI camera. The host's touch device
// tells it, each frame, which object is under the finger and whether the finger is down (SetTouch,
// host only). While an enabled UICamera is in the scene, its Update sends OnPress(true) to the hovered
// object when the finger goes down, OnPress(false) to that same object when it goes up, then OnClick
// when the finger is released on it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // The enabled dispatchers; the first one does the work, once a frame.
    static List<UICamera> mActive = new List<UICamera>();

    // What the touch device says (host input).
    static GameObject mUnderFinger;
    static bool mFingerDown;

    // What this dispatcher has seen: whether the finger was down, and on what it went down.
    bool mWasDown;
    GameObject mPressed;

    // Host only (not NGUI API): the object under the finger for the coming frames (null over nothing)
    // and whether the finger is down.
    public static void SetTouch(GameObject underFinger, bool pressed)
    {
        mUnderFinger = underFinger;
        mFingerDown = pressed;
    }

    // The object under the finger, when it is active and has an enabled collider; else null.
    public static GameObject hoveredObject
    {
        get
        {
            GameObject go = mUnderFinger;
            if (go == null || !go.activeInHierarchy)
                return null;
            Collider[] colliders = go.GetComponents<Collider>();
            for (int i = 0; i < colliders.Length; ++i)
            {
                if (colliders[i] != null && colliders[i].enabled)
                    return go;
            }
            return null;
        }
    }

    void OnEnable()
    {
        // A press that began before this dispatcher was there is not its press.
        mWasDown = mFingerDown;
        mPressed = null;
        if (!mActive.Contains(this))
            mActive.Add(this);
    }

    void OnDisable()
    {
        mActive.Remove(this);
    }

    void Update()
    {
        mActive.RemoveAll(c => c == null);
        if (mActive.Count == 0 || mActive[0] != this)
            return;

        bool down = mFingerDown;
        if (down && !mWasDown)
        {
            mWasDown = true;
            mPressed = hoveredObject;
            if (mPressed != null)
                mPressed.SendMessage("OnPress", true);
        }
        else if (!down && mWasDown)
        {
            mWasDown = false;
            GameObject pressed = mPressed;
            mPressed = null;
            if (pressed != null)
            {
                pressed.SendMessage("OnPress", false);
                if (pressed != null && hoveredObject == pressed)
                    pressed.SendMessage("OnClick");
            }
        }
    }
}
