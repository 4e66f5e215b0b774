/*
 * Holds full and lite consumer key and secret strings, but both public getters return only the
 * lite values, so this class stores the full pair without reading it.
 */
using UnityEngine;

[System.Serializable]
public class TwitterDefinition : BasePluginDefinition 
{
	[SerializeField]
	private string ConsumerKeyFull;
	[SerializeField]
	private string ConsumerKeyLite;
	[SerializeField]
	private string ConsumerSecretFull;
	[SerializeField]
	private string ConsumerSecretLite;

	#region CONSUMER KEY
	public string ConsumerKey
	{
		get
		{
			return this.ConsumerKeyLite;
		}
	}
	#endregion

	#region CONSUMER SECRET
	public string ConsumerSecret
	{
		get
		{
			return this.ConsumerSecretLite;
		}
	}
	#endregion
}
