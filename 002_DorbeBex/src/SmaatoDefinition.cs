/*
 * Holds settings for one Smaato ad placement: a placement enum, a width, a height and a numeric ad
 * space ID, each read through a getter.
 */
using UnityEngine;

[System.Serializable]
public class SmaatoDefinition : BasePluginDefinition
{
	#region PLACEMENTID
	[SerializeField]
	private FenmeRen.ePlacementId placementID;

	public FenmeRen.ePlacementId PlacementID
	{
		get
		{
			return this.placementID;
		}
	}
	#endregion

	#region SIZE
	[SerializeField]
	private int width;

	[SerializeField]
	private int height;

	public int Width
	{
		get
		{
			return this.width;
		}
	}

	public int Height
	{
		get
		{
			return this.height;
		}
	}
	#endregion

	#region ADSPACEID
	/// <summary>
	/// Unlike PubCenter's string ad unit ID, this is an int, so it reads as 0 if never set.
	/// </summary>
	[SerializeField]
	private int adSpaceID;

	public int AdSpaceID
	{
		get
		{
			return this.adSpaceID;
		}
	}
	#endregion
}
