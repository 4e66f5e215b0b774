/*
 * Serialized pairing of a placement id with a string ad id, which the Android hashtables read.
 */
using System;
using UnityEngine;
using DorbeBex;

[Serializable]
public class AdMobDefinition : BasePluginDefinition
{
	//Setup params
	[SerializeField]
	private FenmeRen.ePlacementId placementID;
	[SerializeField]
	private string adID;

	public FenmeRen.ePlacementId PlacementID => placementID;
	public string AdID => adID;
}
