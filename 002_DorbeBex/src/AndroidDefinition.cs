/*
 * Serialized Android platform settings: per-service enable flags, placement lists, ids, tokens and
 * mediation URLs, with paired full and lite fields whose public properties return the lite ones.
 * Each hashtable property builds a fresh Hashtable on every read. The AdMob and MoPub ones turn
 * their placement list into a placement-id-to-ad-id Dictionary stored under "ids", and only the
 * AdMob one also adds "admobid". AdColonyDefinition groups the three ids of one setup and is
 * serialized as a plain field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorbeBex;

[Serializable]
public class AdColonyDefinition
{
	public string ApplicationId;
	public string RewardVideoID;
	public string InterstitialID;

}

[Serializable]
public class AndroidDefinition : PlatformDefinition
{
	//DolbyEnabled
	[SerializeField]
	private bool dolbyEnabled;
	//AmazonAd
	[SerializeField]
	private bool amazonAdEnabled;
	
	//Admob
	[Header("MONETIZATION")]
	[SerializeField]
	private bool admobEnabled = true;
	[SerializeField]
	private List<AdMobDefinition> adMobPlacementIDs;
	[SerializeField]
	private List<AdMobDefinition> adMobFullPlacementIDs;
	[SerializeField]
	private string adMobID;

	//Fyber
	[SerializeField]
	private bool fyberEnabled = true;
	[SerializeField]
	private string fyberLiteAppID;
	[SerializeField]
	private string fyberProAppID;
	[SerializeField]
	private string fyberLiteToken;
	[SerializeField]
	private string fyberProToken;

	//MoPub
	[SerializeField]
	private bool moPubEnabled = true;
	[SerializeField]
	private string mediationLiteURL;
	[SerializeField]
	private string mediationProURL;
	[SerializeField]
	private int defaultReward;
	[SerializeField]
	private List<AdMobDefinition> moPubPlacementIDs;
	[SerializeField]
	private List<AdMobDefinition> moPubFullPlacementIDs;

	//AdColony
	[SerializeField]
	private AdColonyDefinition AdColonySetupFull;
	[SerializeField]
	private AdColonyDefinition AdColonySetupLite;
	

	public bool DolbyEnabled => dolbyEnabled;
	public bool AdmobEnabled => admobEnabled;
	public bool FyberEnabled => fyberEnabled;
	public bool MoPubEnabled => moPubEnabled;
	public bool AmazonAdEnabled => amazonAdEnabled;
	public List<AdMobDefinition> AdMobPlacementIDs => adMobPlacementIDs;
	public List<AdMobDefinition> AdMobFullPlacementIDs => adMobFullPlacementIDs;
	public List<AdMobDefinition> MoPubPlacementIDs => moPubPlacementIDs;
	public List<AdMobDefinition> MoPubFullPlacementIDs => moPubFullPlacementIDs;
	public string AdMobID => adMobID;
	public string FyberAppID => fyberLiteAppID;
	public string FyberToken => fyberLiteToken;
	public string MediationURL => mediationLiteURL;
	public int DefaultReward => defaultReward;
	public AdColonyDefinition AdColonySetup => AdColonySetupLite;

	/*Configure Hashes*/
	public Hashtable AdMobHashtable
	{
		get
		{
			// Dictionary.Add throws ArgumentException when two entries share a PlacementID, so
			// each placement may appear only once in adMobPlacementIDs; an empty list yields an
			// empty "ids" dictionary.
			Dictionary<FenmeRen.ePlacementId, string> cAdIDs = new Dictionary<FenmeRen.ePlacementId, string>();
			foreach (AdMobDefinition itm in adMobPlacementIDs)
			{
				cAdIDs.Add(itm.PlacementID, itm.AdID);
			}

			Hashtable admobPars = new Hashtable();

			admobPars.Add("ids", cAdIDs);
			admobPars.Add("admobid", adMobID);

			return admobPars;
		}
	}

	public Hashtable FyberHashtable
	{
		get
		{
			// Reads the lite app id and token through FyberAppID and FyberToken rather than the
			// fields directly.
			Hashtable moPubPars = new Hashtable();
			moPubPars.Add("app_id", FyberAppID);
			moPubPars.Add("token", FyberToken);

			return moPubPars;
		}
	}

	public Hashtable MoPubHashtable
	{
		get
		{
			// Mirrors the AdMob mapping but reads moPubPlacementIDs, with the same
			// one-entry-per-PlacementID rule.
			Dictionary<FenmeRen.ePlacementId, string> cAdIDs = new Dictionary<FenmeRen.ePlacementId, string>();
			foreach (AdMobDefinition itm in moPubPlacementIDs)
			{
				cAdIDs.Add(itm.PlacementID, itm.AdID);
			}

			Hashtable moPubPars = new Hashtable();
			moPubPars.Add("ids", cAdIDs);

			return moPubPars;
		}
	}
}
