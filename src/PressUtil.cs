using UnityEngine;

// Utility class to return the press input
// read from the mouse

public static class PressUtil {
    /// <summary>
    /// Reads mouse button 0, which on touch devices Unity also drives from the first touch.
    /// </summary>
    public static Vector3 PressPosition() {
        return Input.mousePosition;
    }

    public static bool GetPressDown() {
        return Input.GetMouseButtonDown(0);
    }

    public static bool GetPress() {
        return Input.GetMouseButton(0);
    }

    public static bool GetPressUp() {
        return Input.GetMouseButtonUp(0);
    }
}
