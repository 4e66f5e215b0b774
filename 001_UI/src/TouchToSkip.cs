using UnityEngine;

// Skips a cut-scene: the first touch on the screen sends targetMessage to targetListener, once
public class TouchToSkip : MonoBehaviour
{
	public GameObject targetListener;
	public string targetMessage = string.Empty;

	void Update()
	{
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			enabled = false;
			if (targetListener != null)
				targetListener.SendMessage(targetMessage, SendMessageOptions.DontRequireReceiver);
		}
	}
}
