// Stand-in for NGUI's UIPanel: the container that batches the widgets under it, here only its
// drawing order (depth).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField] int mDepth;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }
}
