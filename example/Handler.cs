using UnityEngine;

// The scene's UI event wiring, as a scene file holds it: a button's click, an event trigger's pointer
// down or up, an input field's end of edit. On its event it calls the method on the target; a clone's
// target is the cloned component.
public class Handler : MonoBehaviour
{
    public string on;
    public Object target;
    public string method;
    public object[] args;

    public void Fire()
    {
        try { target.GetType().GetMethod(method).Invoke(target, args); }
        catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }
}
