/*
 * Turns a UIButton into a button that steps through named child states. AddState registers each
 * child. SetToggleState hides the old state and shows the NORMAL child of the new one. Pointer
 * press, move or drag switches a Normal button to Hover. Release or tap while in Hover calls
 * NextItem, which advances the index cyclically and sends the new index to methodTocall on
 * scriptTocall. Start hides every descendant, then shows the state at m_currentIndex, which stays
 * 0 unless it was set first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIButtonExtPauseMenu : MonoBehaviour
{
    public MonoBehaviour scriptTocall;
    public string methodTocall;

    /// <summary>
    /// An index means the key's position in this dictionary's key enumeration.
    /// </summary>
    Dictionary<string, GameObject> m_stateList = new Dictionary<string, GameObject>();
    GameObject m_currentState;
    UIButton button;

    eButtonState state = eButtonState.None;

    int m_currentIndex;

	public bool touchEnable = true;

    void Start()
    {
        button = GetComponent<UIButton>();
        button.AddInputDelegate(OnInputChange);

        // Disable all states.
        gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        // BroadcastMessage reaches this object and all of its descendants. This call then re-shows
        // only this object itself.
        gameObject.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);

        // If no state has been added yet, SetToggleState does nothing.
        SetToggleState(m_currentIndex);
    }

    public void AddState(string stateName)
    {
        GameObject state = gameObject.transform.FindChild(stateName).gameObject;
        // A name with no matching child fails here, and Dictionary.Add throws on a duplicate name.
        m_stateList.Add(stateName, state);
    }

    public void SetToggleState(int index)
    {
        if (m_stateList.Count > 0)
        {
            m_currentIndex = index;
            List<string> keyList = new List<string>(m_stateList.Keys);
            // The index must be from 0 to Count-1, or the List indexer throws.
            string key = keyList[index];
            if (m_currentState != null)
            {
                m_currentState.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            }
            m_currentState = m_stateList[key];
            SetNormal();
        }
    }

    void SetNormal()
    {
        if (m_currentState != null)
        {
            state = eButtonState.Normal;
            // The HOVER subtree is hidden before the NORMAL subtree is shown.
            m_currentState.transform.FindChild("HOVER").gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            m_currentState.transform.FindChild("NORMAL").gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
        }
    }

    void SetHover()
    {
        if (m_currentState != null)
        {
            state = eButtonState.Hover;
            m_currentState.transform.FindChild("HOVER").gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
            m_currentState.transform.FindChild("NORMAL").gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnInputChange(ref POINTER_INFO ptr)
    {
		// While touchEnable is false, every pointer event is ignored.
		if(!touchEnable)
		{
			return;
		}
		
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS
			|| ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE
			|| ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            if (state == eButtonState.Normal)
            {
                SetHover();
            }
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (state == eButtonState.Hover)
            {
                NextItem();
            }
            else if (state == eButtonState.Hover)
            {
                SetNormal();
            }
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            // Falls back to Normal only when the pointer event targets this button.
            if (ptr.targetObj.Equals(button) && state == eButtonState.Hover)
            {
                SetNormal();
            }
        }
    }

    private void NextItem()
    {
        int count = m_stateList.Count;
        if(count > 0)
        {
            // Example: with 3 states, index 2 becomes 0.
            m_currentIndex = ((m_currentIndex + 1) % count);
        }
        SetToggleState(m_currentIndex);
        if (scriptTocall != null && methodTocall != string.Empty)
        {
            // The receiver gets the new index as an int argument.
            scriptTocall.SendMessage(methodTocall, m_currentIndex, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Same effect as SetToggleState, which also stores the index.
    /// </summary>
    public void SetCurrentIndex(int index)
    {
        m_currentIndex = index;
        SetToggleState(m_currentIndex);
    }

}
