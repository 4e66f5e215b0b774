/*
 * Holds settings for one PubCenter ad placement: a placement enum, a width and height, a live ad
 * unit ID and a test ad unit ID, each exposed through a read-only getter.
 */
using UnityEngine;

[System.Serializable]
public class PubCenterDefinition : BasePluginDefinition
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
	/// <summary>
	/// Width and height are plain ints with no range check, and they read as 0 if never set.
	/// </summary>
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

	#region ADUNITID
	[SerializeField]
	private string adUnitID;

	public string AdUnitID
	{
		get
		{
			return this.adUnitID;
		}
	}
	#endregion

	#region TEST ADUNITID
	[SerializeField]
	private string testUnitID;

	public string TestUnitID
	{
		get
		{
			return this.testUnitID;
		}
	}
	#endregion
}
