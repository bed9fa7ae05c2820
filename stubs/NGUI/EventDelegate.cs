// Stand-in for NGUI: a callback the game hands to a button or a tween, run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback call;

    public EventDelegate(Callback call)
    {
        this.call = call;
    }

    public void Execute()
    {
        if (call != null) call();
    }

    // Runs a copy of the list, so callbacks may change the list while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
            if (del != null) del.Execute();
    }
}
