// Stand-in for NGUI's NGUITools: the two helpers the game uses, a random int with both ends included
// and adding an instance of a prefab as a child of an object.
using UnityEngine;

public static class NGUITools
{
    // A random int from min to max, both included.
    public static int RandomRange(int min, int max)
    {
        if (max < min)
        {
            int t = min;
            min = max;
            max = t;
        }
        if (min == max)
            return min;
        return UnityEngine.Random.Range(min, max + 1);
    }

    // Instantiates the prefab (or makes an empty object when there is none) under parent, at the
    // parent's origin, unrotated, with a scale of one.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null
            ? (GameObject)UnityEngine.Object.Instantiate(prefab)
            : new GameObject("GameObject");
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        return go;
    }
}
