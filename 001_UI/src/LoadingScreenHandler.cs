/*
 * Keeps a loading screen across scene loads. Awake advances a saved index through 0 to 3 and
 * instantiates the matching LOADING_0n prefab for the current resolution and language as a child;
 * Start shows a random tip.
 */
using UnityEngine;

public class LoadingScreenHandler : MonoBehaviour {
	
	private bool isTV;
	
	//----0 Update Loading Screen Index for different loading page for same Level load
	void Awake () {
		DontDestroyOnLoad(gameObject);
		
		int loadingIndex = PlayerPrefs.GetInt(CONST.KEY_LOADING_INDEX, 0);
		
		// Cycles 0, 1, 2, 3, 0; index 3 loads LOADING_04.
		loadingIndex = (loadingIndex+1)%4;	
		
		Debug.Log(loadingIndex);
		
		GameObject savedLoadingGO= Instantiate(Resources.Load(CONST.UI_PREFAB_BASE_PATH + CONST.GetResolutionText()+"/"+
					"LOADING_0"+(loadingIndex+1)+"_"+CONST.GetResolutionText()+CONST.PrefabLanguageSuffix)) as GameObject;
		savedLoadingGO.transform.parent = this.transform;
		
		PlayerPrefs.SetInt(CONST.KEY_LOADING_INDEX, loadingIndex);
		Debug.Log("Index " +loadingIndex);
		
		isTV = RREtcetera.IsAmazonTV() || RREtcetera.IsGoogleTV();
		
		
		// Title and logo are hidden only when mediation is implemented and the device is not a TV.
		if (DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented() && !isTV) {
			
			savedLoadingGO.transform.FindChild("TITLE_TEXT").gameObject.SetActive (false);
			savedLoadingGO.transform.FindChild("LOGO").gameObject.SetActive(false);
		}
		
	}
	
	void Start () {	
		
		Random.seed = Time.frameCount;
		
		GameObject containerGO = Utils.FindChildByName(gameObject, "TIPS", false); 
		SpriteText text = containerGO.GetComponent<SpriteText>();
		// Random.Range with ints excludes the upper bound, so every index is valid.
		text.Text = EN_LANG.TIPS_STRING[Random.Range(0,EN_LANG.TIPS_STRING.Length)].ToUpper();
		
		
	}
	
	
        
}
