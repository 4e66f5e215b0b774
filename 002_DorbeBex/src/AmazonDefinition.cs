/*
 * Adds a game network flag and an app key to the Android settings; AmazonHashtable puts that key
 * under "app_key" in a new Hashtable built on each read.
 */
using System;
using System.Collections;
using UnityEngine;
using DorbeBex;

[Serializable]
public class AmazonDefinition : AndroidDefinition
{
	[SerializeField]
	[Header("AMAZON PLUGINS")]
	private bool gameNetworkEnabled;
	[SerializeField]
	private string amazonAppKey;

	public bool GameNetworkEnabled => gameNetworkEnabled;
	public string AmazonAppKey => amazonAppKey;

	/*Configure Hashes*/
	public Hashtable AmazonHashtable
	{
		get
		{
			Hashtable amazonPars = new Hashtable();

			amazonPars.Add("app_key", amazonAppKey);

			return amazonPars;
		}
	}
}
