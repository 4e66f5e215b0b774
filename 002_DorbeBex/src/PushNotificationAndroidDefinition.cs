/*
 * Adds full and lite sender IDs to the push notification definition and overrides SenderID so that
 * it returns the lite one.
 */
using UnityEngine;

[System.Serializable]
public class PushNotificationAndroidDefinition : PushNotificationDefinition 
{
	[SerializeField]
	private string SenderIdFull;
	[SerializeField]
	private string SenderIdLite;

	public override string SenderID
	{
		get
		{
			return this.SenderIdLite;
		}
	}
}
