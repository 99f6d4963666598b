// Stand-in for NGUI's EventDelegate (plug-in stand-in, written from the game's callers).
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;
    public bool oneShot;

    public EventDelegate(Callback pCallback)
    {
        mCallback = pCallback;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    public static void Execute(List<EventDelegate> pList)
    {
        if (pList == null)
        {
            return;
        }
        foreach (EventDelegate tDelegate in pList.ToArray())
        {
            if (tDelegate.oneShot)
            {
                pList.Remove(tDelegate);
            }
            tDelegate.Execute();
        }
    }

    public static EventDelegate Add(List<EventDelegate> pList, Callback pCallback, bool pOneShot = false)
    {
        EventDelegate tDelegate = new EventDelegate(pCallback) { oneShot = pOneShot };
        pList.Add(tDelegate);
        return tDelegate;
    }

    public static void Set(List<EventDelegate> pList, Callback pCallback)
    {
        pList.Clear();
        Add(pList, pCallback);
    }

    public static bool Remove(List<EventDelegate> pList, Callback pCallback)
    {
        return pList.RemoveAll(d => d.mCallback == pCallback) > 0;
    }
}
