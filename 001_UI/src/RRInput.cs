using System.Collections.Generic;
using UnityEngine;

// The game's input from pads and keyboards (the touch screen goes through EZGUI). It lives on
// the core object made by SyviTia.Create(). Each frame it reads its controllers and raises the
// bound events in the order they were bound; a handler that acts sets evt.isDirty. When the
// controllers come into use or leave it, every object gets OnGamePadOpen / OnGamePadClose.
public class RRInput : MonoBehaviour
{
	public enum eInputNavigation
	{
		Up,
		Down,
		Left,
		Right
	}

	public enum eAxis
	{
		Axis0,	// left (-1) .. right (+1)
		Axis1	// down (-1) .. up (+1)
	}

	public enum eKey
	{
		Action0,	// d-pad left
		Action1,	// d-pad up
		Action2,	// d-pad right
		Action3,	// d-pad down
		Action4,
		Action5,
		Action6,
		Action7
	}

	private static RRInput s_instance = null;

	private List<RRControllerBase> m_controllers = new List<RRControllerBase>();
	private bool m_wasActive = false;

	private RRControllerBase.RRControllerNavEvent m_onNavigate;
	private RRControllerBase.RRControllerEvent m_onOk;
	private RRControllerBase.RRControllerEvent m_onCancel;
	private RRControllerBase.RRControllerEvent m_onDeviceBack;
	private RRControllerBase.RRControllerEvent m_onStart;
	private RRControllerBase.RRControllerEvent m_onUpdate;

	public static RRInput Instance
	{
		get
		{
			if (s_instance == null)
			{
				SyviTia.Instance.Create();
				s_instance = SyviTia.Instance.Input;
			}
			return s_instance;
		}
	}

	public static bool AnyActiveController()
	{
		return Instance != null && Instance.IsInputAvailable();
	}

	void Awake()
	{
		s_instance = this;
		m_controllers.Add(new RRControllerKeyboard());
		m_wasActive = IsInputAvailable();
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	void Update()
	{
		foreach (RRControllerBase controller in m_controllers)
			controller.UpdateController(this);

		bool isActive = IsInputAvailable();
		if (isActive != m_wasActive)
		{
			m_wasActive = isActive;
			SendToAll(isActive ? "OnGamePadOpen" : "OnGamePadClose");
		}

		if (isActive)
			Raise(m_onUpdate);
	}

	public bool IsInputAvailable()
	{
		foreach (RRControllerBase controller in m_controllers)
		{
			if (controller.IsActive)
				return true;
		}
		return false;
	}

	public RRControllerBase GetController(eControllerType type)
	{
		foreach (RRControllerBase controller in m_controllers)
		{
			if (controller.ControllerType == type)
				return controller;
		}
		return null;
	}

	public float GetAxis(eAxis axis)
	{
		float value = 0f;
		foreach (RRControllerBase controller in m_controllers)
		{
			float v = controller.GetAxis(axis);
			if (Mathf.Abs(v) > Mathf.Abs(value))
				value = v;
		}
		return value;
	}

	public bool GetKey(eKey key)
	{
		foreach (RRControllerBase controller in m_controllers)
		{
			if (controller.GetKey(key))
				return true;
		}
		return false;
	}

	#region Events

	public void BindNavigateEvent(RRControllerBase.RRControllerNavEvent handler)		{ m_onNavigate += handler; }
	public void UnbindNavigateEvent(RRControllerBase.RRControllerNavEvent handler)		{ m_onNavigate -= handler; }
	public void BindOkEvent(RRControllerBase.RRControllerEvent handler)				{ m_onOk += handler; }
	public void UnbindOkEvent(RRControllerBase.RRControllerEvent handler)				{ m_onOk -= handler; }
	public void BindCancelEvent(RRControllerBase.RRControllerEvent handler)			{ m_onCancel += handler; }
	public void UnbindCancelEvent(RRControllerBase.RRControllerEvent handler)			{ m_onCancel -= handler; }
	public void BindDeviceBackEvent(RRControllerBase.RRControllerEvent handler)		{ m_onDeviceBack += handler; }
	public void UnbindDeviceBackEvent(RRControllerBase.RRControllerEvent handler)		{ m_onDeviceBack -= handler; }
	public void BindStartEvent(RRControllerBase.RRControllerEvent handler)			{ m_onStart += handler; }
	public void UnbindStartEvent(RRControllerBase.RRControllerEvent handler)			{ m_onStart -= handler; }
	public void BindUpdateEvent(RRControllerBase.RRControllerEvent handler)			{ m_onUpdate += handler; }
	public void UnbindUpdateEvent(RRControllerBase.RRControllerEvent handler)			{ m_onUpdate -= handler; }

	internal void RaiseNavigate(eInputNavigation direction)
	{
		if (m_onNavigate != null)
		{
			eInputEvent evt = new eInputEvent();
			m_onNavigate(direction, ref evt);
		}
	}

	internal void RaiseOk()				{ Raise(m_onOk); }
	internal void RaiseCancel()			{ Raise(m_onCancel); }
	internal void RaiseDeviceBack()		{ Raise(m_onDeviceBack); }
	internal void RaiseStart()			{ Raise(m_onStart); }

	private void Raise(RRControllerBase.RRControllerEvent handlers)
	{
		if (handlers != null)
		{
			eInputEvent evt = new eInputEvent();
			handlers(ref evt);
		}
	}

	// Unity has no message to every object: send it to each object that holds a script.
	private void SendToAll(string message)
	{
		HashSet<GameObject> done = new HashSet<GameObject>();
		foreach (Object found in FindObjectsOfType(typeof(MonoBehaviour)))
		{
			GameObject go = ((MonoBehaviour)found).gameObject;
			if (done.Add(go))
				go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}

	#endregion
}
