/*
 * Holds full and lite license-check app URLs; AppURL exposes only the lite one.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class LicenseCheckerDefinition : BasePluginDefinition
{
	#region APP URL
	/// <summary>
	/// Values saved under the old name appURL load into this field.
	/// </summary>
	[FormerlySerializedAs("appURL")]
	[SerializeField]
	private string appFullURL;
	[SerializeField]
	private string appLiteURL;

	public string AppURL
	{
		get
		{
			return this.appLiteURL;
		}
	}
	#endregion
}
