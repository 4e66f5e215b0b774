/*
 * Keeps one persistent request runner: Call yields until a WWW finishes and passes it to the
 * callback, unless CancelRequest disposed it first.
 */
using UnityEngine;
using System.Collections;

public class NetController : MonoBehaviour
{
    public delegate void Callback(WWW www);
	private static NetController instance = null;
	private bool hasCanceled = false;

	void Awake()
	{
		if( instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else {
			Destroy(gameObject);
		}
	}

	public static NetController GetInstance()	{
		return instance;
	}

	private WWW currentRequest = null;
	public IEnumerator Call(WWW www, Callback callBackFunc)
	{
		currentRequest = www;
		hasCanceled = false;
		yield return www;
		if (!hasCanceled)
			callBackFunc(www);
		// A later Call may have replaced currentRequest, so only the request this coroutine owns
		// is cleared.
		if (currentRequest == www)
			currentRequest = null;
	}

	public void CancelRequest() {
		if(currentRequest != null) {
			currentRequest.Dispose();
			hasCanceled = true;
		}
		currentRequest = null;
	}
}
