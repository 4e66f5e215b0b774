/*
 * Holds two serialized keys, and Key exposes only the KeyLite value.
 */
using System;
using UnityEngine;

[Serializable]
public class AnalyticsDefinition : BasePluginDefinition
{
	[SerializeField]
	private string KeyFull;
	[SerializeField]
	private string KeyLite;

	public string Key => KeyLite;
}
