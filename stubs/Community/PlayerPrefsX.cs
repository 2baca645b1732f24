// Stand-in for the community script PlayerPrefsX (Unify wiki "ArrayPrefs2"): the bool pair, stored as
// an int (1 or 0) in PlayerPrefs.
using UnityEngine;

public class PlayerPrefsX
{
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        if (!PlayerPrefs.HasKey(name))
            return defaultValue;
        return PlayerPrefs.GetInt(name) != 0;
    }
}
