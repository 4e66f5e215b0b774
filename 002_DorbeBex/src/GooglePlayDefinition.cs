/*
 * Holds serialized Google Play settings on top of the Android definition: three flags for push
 * notifications, license checking and game network, nested push-notification and license-checker
 * definitions, and a full and a lite Base64 key string. Each member is a read-only getter over a
 * private serialized field, so values can only be set through Unity serialization, such as in the
 * Inspector.
 */
using UnityEngine;

[System.Serializable]
public class GooglePlayDefinition : AndroidDefinition
{
	#region GOOGLE PLAY PLUGINS
	[Header("GOOGLE PLAY PLUGINS")]
	[SerializeField]
	private bool pushNotificationEnabled;
	[SerializeField]
	private bool licenseCheckerEnabled;
	[SerializeField]
	private bool gameNetworkEnabled;

	public bool PushNotificationEnabled
	{
		get
		{
			return this.pushNotificationEnabled;
		}
	}

	public bool LicenseCheckerEnabled
	{
		get
		{
			return this.licenseCheckerEnabled;
		}
	}

	public bool GameNetworkEnabled
	{
		get
		{
			return this.gameNetworkEnabled;
		}
	}
	#endregion

	#region PUSH NOTIFICATION
	[SerializeField]
	private PushNotificationAndroidDefinition pushNotification;

	public PushNotificationAndroidDefinition PushNotification
	{
		get 
		{
			return this.pushNotification;
		}
	}
	#endregion

	#region LICENSE CHECKER
	[SerializeField]
	private LicenseCheckerDefinition licenseChecker;

	public LicenseCheckerDefinition LicenseChecker
	{
		get 
		{
			return this.licenseChecker;
		}
	}
	#endregion

	#region Base_64_Key
	[SerializeField]
	private string Base_64_Key_Full = string.Empty;
	/// <summary>
	/// Returns the lite key, not the full one, so it always equals Base64KeyLite.
	/// </summary>
	public string Base64Key
	{
		get
		{
			return Base64KeyLite;
		}
	}
	[SerializeField]
	private string Base_64_Key_Lite = string.Empty;

	public string Base64KeyFull
	{
		get
		{
			return this.Base_64_Key_Full;
		}
	}

	public string Base64KeyLite
	{
		get
		{
			return this.Base_64_Key_Lite;
		}
	}
	#endregion
}
