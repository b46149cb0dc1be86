/*
 * Fires every entry in events whose name equals the given string, in array order, so duplicate
 * names all fire; null entries and null events are skipped, and no match does nothing.
 */
using UnityEngine;

public class AnimationActions: MonoBehaviour {
    public AnimationAction[] events;

    public void InvokeAnimationAction(string name)
    {
        if(events == null || events.Length == 0) return;
        for (int i = 0; i < events.Length; i++)
        {
            if(events[i] != null)
            {
                if(events[i].actionEvent != null)
                {
                    if(events[i].name == name)
                    {
                        events[i].InvokeAnimationAction();
                    }
                }
            }
        }
    }

}
