/*
 * Runs the intro screen as a three-state machine. It starts the Android permission check, then
 * waits until both the external-storage read and account permissions are granted. Next it does
 * one-time global and device setup, then logs an analytics event and loads the level named by
 * CONST.INTRO_LOADING. States are registered in Start and polled every frame from Update.
 */
using System.Collections;
using System.Collections.Generic;
using DorbeBex;
using DorbeBex.RRPattern;
using UnityEngine;


public class RRIntroController : UIController
{
    enum eState
    {
        loadPermissions,
        init,
        videos
    }
    


    // --- Attributes ---

    RRStateMachine<eState> m_stateMachine = new RRStateMachine<eState>();



	// --- Standard Methods ---

    // Constructor
    public RRIntroController() {}

    // AWAKE
    public override void Awake()
    {
        prefabName= "RR_INTRO_";
        base.Awake();
    }

    // START
    public override void Start()
    {
        m_stateMachine.AddState(RRIntroController.eState.loadPermissions, new RRState(InitLoadPermissions, UpdateLoadPermissions, null));
        m_stateMachine.AddState(RRIntroController.eState.init, new RRState(InitInit, UpdateInit, null));
        m_stateMachine.AddState(RRIntroController.eState.videos, new RRState(InitVideos, null, null));

        // The machine always begins at the permission step; no other state is entered directly
        // from Start.
        m_stateMachine.SetState(RRIntroController.eState.loadPermissions);
       
    }

    // OnEnableImpl
    protected override void OnEnableImpl()
    {
    }

    // OnDisableImpl
    protected override void OnDisableImpl()
    {
    }

    void InitLoadPermissions()
    {
        RRAndroidAppPermission.StartPermissionCheck();
    }

    void UpdateLoadPermissions()
    {
        // Both permissions are required; if either is missing, nothing changes and the check
        // repeats on the next update.
        if(DorbeBexs.GetInstance().AppPermission.IsPermitted(RRAppPermissionType.READ_EXTERNAL_STORAGE)
                && DorbeBexs.GetInstance().AppPermission.IsPermitted(RRAppPermissionType.GET_ACCOUNTS))
        {
            m_stateMachine.SetState(eState.init);
        }
    }

    void InitInit()
    {
        // DeviceSettingsController
        DeviceSettingsController.DefineDeviceClass();
        
        CONST.InitGlobal();

        CONST.OptimizeBasedOnDevice();
        
        
        // PopUp Controller init
        GameObject popUpGameObject = null;
        popUpGameObject = new GameObject();
        // The popup object is created but not kept in a field, so this method holds no reference
        // to it afterwards.
        popUpGameObject.AddComponent(typeof(PopUpController));
        
        
        // We don't want the device to enter in sleep-mode
        Screen.sleepTimeout = (int) SleepTimeout.NeverSleep;
    }

    void UpdateInit()
    {
        // Init does its work in its enter callback, so the first update in that state moves
        // straight on.
        m_stateMachine.SetState(eState.videos);
    }

    void InitVideos()
    {
        StartCoroutine(PlayVideos());
    }


    // LoadMainMenu
    void LoadMainMenu()
    {
        Application.LoadLevel(CONST.INTRO_LOADING);
    }

    IEnumerator PlayVideos()
    {
        // Analytics
        string appType = "Valid";
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add ("State", appType);
        
        DorbeBexs.GetInstance().Analytics.LogEventWithParameters("PiracyStats", dict);

        // Waits one frame after logging before the level load starts.
        yield return 0;

        LoadMainMenu();
        yield break;
    }

	// Update
	public override void Update ()
    {
        base.Update();
        // Every state change depends on this call running each frame.
        m_stateMachine.UpdateState();
	}
}

#pragma warning restore 168
