/*
 * Gives a UIButton two looks: a HOVER child and a NORMAL child, taken directly or from under
 * BTN_STATE. Exactly one of them is active, matched each frame to the button's controlState. Start
 * can fill both children's text from a localization key. Awake can replace the collider with a
 * rectangle built from bottomLeft and size.
 */
using UnityEngine;

public class UIButtonExtention : MonoBehaviour
{
	GameObject hoverGO;
	GameObject normalGO;

	eButtonState state = eButtonState.None;

	UIButton button;

	public string localizedText = string.Empty;

	public bool overrideCollider = false;
	public Transform bottomLeft;
	public Vector2 size;
	
	void Awake()
	{
		button = GetComponent<UIButton>();
		// If a BTN_STATE child exists, the two looks are searched under it instead of directly.
		Transform hoverChange = transform.FindChild("BTN_STATE");
		if(hoverChange == null)
		{
			hoverGO = transform.FindChild("HOVER").gameObject;
			normalGO = transform.FindChild("NORMAL").gameObject;	
		}
		else
		{
			hoverGO = transform.FindChild("BTN_STATE/HOVER").gameObject;
			normalGO = transform.FindChild("BTN_STATE/NORMAL").gameObject;			
		}
		
		if(overrideCollider)
		{
			float y = bottomLeft.localPosition.y;
			float x = bottomLeft.localPosition.x;
			// The rectangle's origin is bottomLeft's local position, and its width and height come
			// from size.
			button.overridenRect = new Rect(x,y,size.x,size.y);
			button.overrideCollider = true;
		}
	}

	void Start()
	{
		// Each child gets the text on SpriteText if it has one, otherwise on SpriteTextNew.
		if(localizedText != string.Empty)
		{
			if(normalGO.GetComponent<SpriteText>() != null)
			{
				normalGO.GetComponent<SpriteText>().Text = Language.Get(localizedText);
			}
			else if(normalGO.GetComponent<SpriteTextNew>() != null)
			{
				normalGO.GetComponent<SpriteTextNew>().Text = Language.Get(localizedText);
			}
			
			if(hoverGO.GetComponent<SpriteText>() != null)
			{
				hoverGO.GetComponent<SpriteText>().Text = Language.Get(localizedText);
			}
			else if(hoverGO.GetComponent<SpriteTextNew>() != null)
			{
				hoverGO.GetComponent<SpriteTextNew>().Text = Language.Get(localizedText);
			}
			
		}
		
		if(state == eButtonState.None)
		{
			SetNormal();
		}
	}

	void OnEnable()
	{
		// Until a state has been chosen, enabling forces Normal. Otherwise it reapplies the
		// current state.
		if(hoverGO != null && normalGO != null && state == eButtonState.None)
		{
			SetNormal();
		}
		else
		{
			UpdateGraphics();
		}
	}

	public void SetNormal()
	{
		state = eButtonState.Normal;
		UpdateGraphics();
		
	}
	
	void SetHover()
	{
		state = eButtonState.Hover;
		UpdateGraphics();
	}

	void Update()
	{
		if(button != null)
		{
			// Any control state other than NORMAL shows the hover look.
			if(button.controlState == UIButton.CONTROL_STATE.NORMAL)
			{
				SetNormal();
			}
			else
			{
				SetHover();
			}
		}
	}

	void UpdateGraphics()
	{
		hoverGO.SetActive(state == eButtonState.Hover);
		normalGO.SetActive(state == eButtonState.Normal);
	}
	
	void SetLocalizeTextByKey(string textKey)
	{
		if(textKey != string.Empty)
		{
			localizedText = textKey;
			// Unlike Start, this method and SetTextByForce need a SpriteText on both children.
			normalGO.GetComponent<SpriteText>().Text = Language.Get(textKey);
			hoverGO.GetComponent<SpriteText>().Text = Language.Get(textKey);
		}
	}
	
	public void SetTextByForce(string text)
	{
			normalGO.GetComponent<SpriteText>().Text = text;
			hoverGO.GetComponent<SpriteText>().Text = text;
	}
}
