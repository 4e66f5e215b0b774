/*
 * Loads the scene stored in PlayerPrefs, or the main menu if none is stored, on the first Update.
 * The isLoading flag keeps the coroutine from being started more than once.
 */
using UnityEngine;
using System.Collections;

public class DummyLoader : MonoBehaviour {

	private bool isLoading;

	void Start () 
	{ 	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isLoading == false)
		{
	        isLoading = true;
			string lastScene = PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE, CONST.MAIN_MENU);
	        StartCoroutine(LoadLevelByName(lastScene));
		}
	}
	
	public IEnumerator LoadLevelByName(string levelName)
	{	
		// The load waits for unused assets to be released before it switches level.
		System.GC.Collect();
		AsyncOperation async = Resources.UnloadUnusedAssets();
	    yield return async;
	    Application.LoadLevel(levelName);
	}
}
