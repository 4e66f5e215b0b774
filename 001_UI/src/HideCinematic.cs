/*
 * Slides the CINEMATIC_TOP and CINEMATIC_BOTTOM children apart to local y 5 and -5 over animTime
 * seconds, then destroys its own GameObject.
 */
using UnityEngine;

public class HideCinematic : MonoBehaviour {

    private GameObject topGO;

    private GameObject bottomGO;

    public float animTime = 0.5f;

	// Use this for initialization
	void Awake () {
        topGO = Utils.FindChildByName(this.gameObject, "CINEMATIC_TOP");
        bottomGO = Utils.FindChildByName(this.gameObject, "CINEMATIC_BOTTOM");
    }
	
    void Start() {
        iTween.MoveTo(topGO, iTween.Hash("y", 5, "islocal", true, "time", animTime, "easeType", "linear"));
        iTween.MoveTo(bottomGO, iTween.Hash("y", -5, "islocal", true, "time", animTime, "easeType", "linear"));
        // Scheduled with the same animTime, so the object is destroyed once both tweens should
        // have finished.
        Invoke("ResetGO", animTime);
    }


    void ResetGO() {
        Destroy(this.gameObject);
    }
}
