// Stand-in for NGUI's EventDelegate (not NGUI's code): a callback that a tween runs when it finishes.
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        if (callback != null)
            callback();
    }
}
