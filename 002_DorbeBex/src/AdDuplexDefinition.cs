/*
 * Serialized settings for one ad placement: a placement id plus integer width and height, exposed
 * read-only.
 */
using System;
using UnityEngine;
using DorbeBex;

[Serializable]
public class AdDuplexDefinition : BasePluginDefinition
{
	//Setup params
	[SerializeField]
	private FenmeRen.ePlacementId placementID;
	[SerializeField]
	private int width;
	[SerializeField]
	private int height;

	public FenmeRen.ePlacementId PlacementID => placementID;
	public int Width => width;
	public int Height => height;

}
