/*
 * Pairs a string name with a serializable parameterless UnityEvent whose listeners
 * InvokeAnimationAction fires.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class AnimationAction
{
    
    public string name;

    [System.Serializable]
    public class ActionEvent : UnityEvent{
        
    }

    public ActionEvent actionEvent = new ActionEvent();
    
    public void InvokeAnimationAction()
    {
        actionEvent.Invoke();
    }

}
