/*
 * Base push notification settings with a full and a lite app name, where AppName returns the lite
 * name.
 */
using UnityEngine;

[System.Serializable]
public class PushNotificationDefinition : BasePluginDefinition
{
	#region APP NAME
	[SerializeField]
	private string AppNameFull;
	[SerializeField]
	private string AppNameLite;

	public string AppName
	{
		get
		{
			return this.AppNameLite;
		}
	}
	#endregion

	/// <summary>
	/// Returns empty unless a subclass, such as the Android definition, overrides it.
	/// </summary>
	public virtual string SenderID
	{
		get
		{
			return string.Empty;
		}
	}
}
