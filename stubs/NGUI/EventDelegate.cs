// Stand-in for NGUI's EventDelegate: one callback kept in a list of event handlers (a button's onClick).
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    // Runs the callback; false when there is none.
    public bool Execute()
    {
        if (mCallback == null)
            return false;
        mCallback();
        return true;
    }

    // Runs every delegate of the list. A copy is walked, so that a callback may Set the same list.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        EventDelegate[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; ++i)
        {
            if (copy[i] != null)
                copy[i].Execute();
        }
    }

    // Replaces the content of the list with the one callback.
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        if (list != null)
        {
            list.Clear();
            list.Add(del);
        }
        return del;
    }
}
