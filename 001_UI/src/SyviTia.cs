/*
 * Acts as a global hub: a lazily created singleton that forwards screen, volume, settings,
 * language and sleep notifications to any subscribed delegates. Create sets up a persistent core
 * GameObject carrying SyviTiaMono and RRInput.
 */
using UnityEngine;

public class SyviTia
{
	public const string RR_GLOBAL_OBJECTS_NAME = "_GLOBAL_OBJECT";
	public const string RR_CORE_NAME 			= "TellaTixCore";
	
	public delegate void OnEvent();
	public delegate void OnEventBool(bool b);
	public OnEvent onScreenResize;
	public OnEvent onVolumeChanged;
	public OnEvent onIngameSettingsChanged;
	public OnEvent onLanguageChange;
	public OnEventBool onScreenNeverSleep;
	
	/// <summary>
	/// Every construction replaces the static instance, so the most recently created object is what
	/// Instance returns.
	/// </summary>
	public SyviTia()			{ INSTANCE = this; }
	private static SyviTia INSTANCE = null;
	public static SyviTia Instance
	{
		get
		{
			// Auto Init (If Forget)
			if( INSTANCE == null )
				INSTANCE = new SyviTia();
			
			return INSTANCE;
		}
	}
	
	private SyviTiaMono m_syviTia;
	private RRInput m_rrInput;
	
	public RRInput Input	{ get { return m_rrInput; } }
	
	public void ForceResize()
	{
		if( onScreenResize != null )
			onScreenResize();
	}
	
	public void OnVolumeChange()
	{
		if( onVolumeChanged != null )
			onVolumeChanged();
	}
	
	public void OnIngameSettingsChange()
	{
		if( onIngameSettingsChanged != null )
			onIngameSettingsChanged();
	}
	
	public void OnLanguageChange()
	{
		if( onLanguageChange != null )
			onLanguageChange();
	}
	
	public void SetScreenNeverSleep(bool isNeverSleep)
	{
		if( onScreenNeverSleep != null )
			onScreenNeverSleep(isNeverSleep);
	}
	
	/// <summary>
	/// Components are added and stored only when no object named RR_CORE_NAME exists; if one is
	/// found, the fields keep their previous values and Input is unchanged.
	/// </summary>
	public void Create()
	{
		GameObject core = GameObject.Find(RR_CORE_NAME);
		
		if( core == null )
		{
			core = new GameObject(RR_CORE_NAME);
			m_syviTia			= core.AddComponent<SyviTiaMono>();
			m_rrInput			= core.AddComponent<RRInput>();
			
			GameObject.DontDestroyOnLoad(core);
		}
	}
}
