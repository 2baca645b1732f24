// Stand-in for NGUI's UIButton: a clickable widget; the OnClick message that UICamera sends runs its
// onClick list (while the button is enabled).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled)
            EventDelegate.Execute(onClick);
    }
}
