using System;
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/Action Button")]
/// <summary>
/// Exactly the same as a UIButton except it knows how to handle delayed release events and 
/// return the rayquery to the correct place.
/// </summary>
public class UIActionBtn : UIButton
{
    public override void OnInput (ref POINTER_INFO ptr)
    {
        if (deleted)
            return;
        if (!m_controlIsEnabled || IsHidden()) {
            base.OnInput (ref ptr);
            return;
        }

        if (repeat) {
            UIManager.instance.RayActive = controlState == CONTROL_STATE.ACTIVE ? UIManager.RAY_ACTIVE_STATE.Continuos : UIManager.RAY_ACTIVE_STATE.Off;
        } else if (ptr.evt == whenToInvoke) {
            UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
        }

        base.OnInput (ref ptr);
    }

    /// <summary>
    /// Creates a new GameObject at the given position with a UIActionBtn attached
    /// and returns the button
    /// </summary>
    public static new UIActionBtn Create (string name, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        return (UIActionBtn)go.AddComponent(typeof (UIActionBtn));
    }
    
    /// <summary>
    /// Creates a new GameObject at the given position and rotation with a UIActionBtn attached
    /// and returns the button
    /// </summary>
    public static new UIActionBtn Create (string name, Vector3 pos, Quaternion rotation)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        go.transform.rotation = rotation;
        return (UIActionBtn)go.AddComponent(typeof (UIActionBtn));
    }
}
