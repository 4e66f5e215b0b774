/*
 * Holds a Vungle placement choice and an incentivized flag, both serialized and exposed through
 * read-only getters.
 */
using UnityEngine;

[System.Serializable]
public class VungleDefinition : BasePluginDefinition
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

	#region INCENTIVIZED
	/// <summary>
	/// This flag is only stored and returned, and this class attaches no reward logic to it.
	/// </summary>
	[SerializeField]
	private bool incentivized;

	public bool Incentivized
	{
		get
		{
			return this.incentivized;
		}
	}
	#endregion
}
