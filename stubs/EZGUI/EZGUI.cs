// Stand-in for EZGUI (AnBSoft's UI kit for Unity): the controls the scripts use. A tap from the
// start presses and releases a control: it fires the control's input delegates and calls
// methodToInvoke on scriptWithMethodToInvoke; a toggle button moves to its next state first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public object targetObj;
	public Vector3 devicePos;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right }
	public enum Alignment_Type { Left, Center, Right }
	public delegate void TextEditDelegate();

	[SerializeField] string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public Alignment_Type alignment = Alignment_Type.Left;
	public TextEditDelegate delOnTextEdit;
	public TextAsset font;
	bool m_hidden;

	public string Text
	{
		get { return text; }
		set
		{
			text = value ?? "";
			if (delOnTextEdit != null) delOnTextEdit();
		}
	}

	// plain text metrics: every character is characterSize wide
	public float TotalWidth { get { return text.Split('\n').Max(l => l.Length) * characterSize; } }

	public void SetAnchor(Anchor_Pos a) { anchor = a; }
	public void SetAlignment(Alignment_Type a) { alignment = a; }
	public void SetFont(TextAsset newFont, Material fontMaterial) { font = newFont; }

	public void SetColor(Color c) { color = c; }
	public void Hide(bool hide) { m_hidden = hide; }
	public bool IsHidden() { return m_hidden; }
}

public class PackedSprite : MonoBehaviour
{
	public class SpriteMesh
	{
		public bool hidden;
		public void Hide(bool hide) { hidden = hide; }
	}

	public Color color = Color.white;
	public readonly SpriteMesh spriteMesh = new SpriteMesh();
	bool m_hidden;

	public void SetColor(Color c) { color = c; }
	public void Hide(bool hide) { m_hidden = hide; }
	public bool IsHidden() { return m_hidden; }
}

public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;
	public bool repeat;
	public Color color = Color.white;
	public float width = 64f;
	public float height = 64f;
	// the camera that draws the control: the UI camera
	public Camera renderCamera { get { return UIManager.instance.uiCamera; } }
	public Vector3 touchScaleFactor = Vector3.one;
	public Rect overridenRect;
	public bool overrideCollider;

	protected bool m_controlIsEnabled = true;
	protected bool deleted;
	protected CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;
	bool m_hidden;
	Vector3 m_offset;
	EZInputDelegate m_inputDelegate;

	public CONTROL_STATE controlState { get { return m_ctrlState; } }

	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set
		{
			m_controlIsEnabled = value;
			SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED);
		}
	}

	public Vector3 offset { get { return m_offset; } }

	public virtual void SetControlState(CONTROL_STATE s) { m_ctrlState = s; }

	public virtual void Hide(bool hide) { m_hidden = hide; }
	public bool IsHidden() { return m_hidden; }

	public void SetColor(Color c) { color = c; }

	public void SetOffset(Vector3 o) { m_offset = o; }

	// the touch area follows the sprite; a plain stand-in has no collider to rebuild
	public void UpdateCollider() {}

	// the part of the sprite still drawn, from the left and from the right
	public float truncateLeft, truncateRight;
	public void TruncateRight(float pct) { truncateRight = Mathf.Clamp01(pct); }
	public void TruncateLeft(float pct) { truncateLeft = Mathf.Clamp01(pct); }

	public Vector3 GetCenterPoint() { return transform.localPosition + m_offset; }

	public void AddInputDelegate(EZInputDelegate del) { m_inputDelegate += del; }
	public void RemoveInputDelegate(EZInputDelegate del) { m_inputDelegate -= del; }
	public void SetInputDelegate(EZInputDelegate del) { m_inputDelegate = del; }

	internal bool Tappable { get { return !deleted && m_controlIsEnabled && !m_hidden && isActiveAndEnabled; } }

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (deleted) return;
		if (!m_controlIsEnabled || m_hidden)
		{
			if (m_inputDelegate != null) m_inputDelegate(ref ptr);
			return;
		}
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS:
			case POINTER_INFO.INPUT_EVENT.DRAG:
				SetControlState(CONTROL_STATE.ACTIVE);
				break;
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
				SetControlState(CONTROL_STATE.NORMAL);
				break;
		}
		if (m_inputDelegate != null) m_inputDelegate(ref ptr);
		if (ptr.evt == whenToInvoke) Tapped();
	}

	protected virtual void Tapped()
	{
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
	}

	public static UIButton Create(string name, Vector3 pos)
	{
		var go = new GameObject(name);
		go.transform.position = pos;
		return go.AddComponent<UIButton>();
	}

	public static UIButton Create(string name, Vector3 pos, Quaternion rotation)
	{
		UIButton b = Create(name, pos);
		b.transform.rotation = rotation;
		return b;
	}
}

public class UIStateToggleBtn : UIButton
{
	public string[] states = { "ON", "OFF" };
	int m_state;

	public int StateNum { get { return m_state; } }
	public string StateName { get { return states.Length == 0 ? "" : states[m_state]; } }

	public int ToggleState()
	{
		if (states.Length > 0) m_state = (m_state + 1) % states.Length;
		return m_state;
	}

	public void SetToggleState(int s) { if (s >= 0 && s < states.Length) m_state = s; }

	public void SetToggleState(string stateName)
	{
		int s = Array.IndexOf(states, stateName);
		if (s >= 0) m_state = s;
	}

	protected override void Tapped()
	{
		ToggleState();
		base.Tapped();
	}
}

public class UISlider : MonoBehaviour
{
	public float defaultValue;
	float m_value;

	public float Value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }

	void Awake() { m_value = defaultValue; }
}

public class UIManager : MonoBehaviour
{
	public enum RAY_ACTIVE_STATE { Off, Momentary, Continuos }

	static UIManager s_instance;
	int m_locks;

	public RAY_ACTIVE_STATE RayActive;

	public static UIManager instance
	{
		get
		{
			if (s_instance == null) s_instance = new GameObject("UIManager").AddComponent<UIManager>();
			return s_instance;
		}
	}

	public bool blockInput { get { return m_locks > 0; } }

	// the camera that draws the controls
	public Camera uiCamera { get { return GetComponent<Camera>() ?? gameObject.AddComponent<Camera>(); } }

	public void LockInput() { m_locks++; }
	public void UnlockInput() { UnlockInput(false); }
	public void UnlockInput(bool unused) { if (m_locks > 0) m_locks--; }
	public void ClearInputLock() { m_locks = 0; }

	void Awake() { DontDestroyOnLoad(gameObject); }
}

internal static class EZGUIInput
{
	public static bool Tap(GameObject go)
	{
		UIButton control = go.GetComponents<UIButton>().FirstOrDefault(b => b.Tappable);
		if (control == null) return false;
		if (UIManager.instance.blockInput)
		{
			Debug.Log("(input is locked: " + go.name + " was not touched)");
			return true;
		}
		foreach (POINTER_INFO.INPUT_EVENT e in new[] { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP })
		{
			var ptr = new POINTER_INFO { evt = e, targetObj = control, devicePos = control.transform.position };
			control.OnInput(ref ptr);
		}
		return true;
	}

	// one pointer event to the control on that object, as a finger on it gives; false if none takes it
	public static bool Pointer(GameObject go, POINTER_INFO.INPUT_EVENT e)
	{
		UIButton control = go.GetComponents<UIButton>().FirstOrDefault(b => b.Tappable);
		if (control == null || UIManager.instance.blockInput) return false;
		var ptr = new POINTER_INFO { evt = e, targetObj = control, devicePos = control.transform.position };
		control.OnInput(ref ptr);
		return true;
	}

	public static string Describe(GameObject go)
	{
		var parts = new List<string>();
		foreach (SpriteText t in go.GetComponents<SpriteText>())
			if (!t.IsHidden() && t.Text.Length > 0) parts.Add("\"" + t.Text + "\"");
		foreach (UIButton b in go.GetComponents<UIButton>())
		{
			var toggle = b as UIStateToggleBtn;
			if (toggle != null) parts.Add("[" + toggle.StateName + "]");
			if (b.IsHidden()) parts.Add("(hidden)");
			else if (!b.controlIsEnabled) parts.Add("(disabled)");
		}
		return string.Join(" ", parts);
	}
}
