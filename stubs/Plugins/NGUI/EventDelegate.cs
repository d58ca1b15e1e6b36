// Stand-in for NGUI's EventDelegate: a handler (a void method) that a widget event runs.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
            mCallback();
    }

    // Adds the callback to the list unless the list holds it already (NGUI's EventDelegate.Add).
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        // A null list throws here; NGUI logs a warning and returns null.
        foreach (EventDelegate del in list)
            if (del != null && del.mCallback == callback)
                return del;
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    // Runs every handler of the list, in order (for whoever presses the button or ends the tween).
    // A handler may change the list; the handlers present when the call starts are the ones run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate del in new List<EventDelegate>(list))
        {
            if (del != null)
                del.Execute();
        }
    }
}
