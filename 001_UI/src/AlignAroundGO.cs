using UnityEngine;

/// <summary>
/// IMPORTANT NOTE!!
/// the relative anchor point for this script is in the left-middle or right-middle
/// accept other stuff is unsupported
/// </summary>
public class AlignAroundGO : MonoBehaviour 
{
	public GameObject m_lhsObject;
	public GameObject m_rhsObject;
	public float m_spaceBetween;

	SpriteText m_lhsText;
	SpriteText m_rhsText;

	public float m_iPadOffset = -0.1066f;
	public float m_iPhoneOffset = -0.3f;
	public bool m_useOffset = true;
	
	// Use this for initialization
	void Awake()
	{
		if(m_useOffset)
		{
			if(CONST.GAME_UI == UIType.UIIpad || CONST.GAME_UI == UIType.UIIpadRetina)
			{
				gameObject.transform.localPosition = new Vector3(m_iPadOffset,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
			}
			else
			{
				gameObject.transform.localPosition = new Vector3(m_iPhoneOffset,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
			}
		}

		//find what we need
		m_lhsText = m_lhsObject.GetComponent<SpriteText>();
		m_rhsText = m_rhsObject.GetComponent<SpriteText>();

		//adjust alignment
		AdjustAlign(ref m_lhsText, true);
		AdjustAlign(ref m_rhsText, false);

		//callbacks
		m_lhsText.delOnTextEdit = Reposition;
		m_rhsText.delOnTextEdit = Reposition;

		//force first reposition
		Reposition();
	}

	//=========================================
	//adjust alignment
	//=========================================
	void AdjustAlign(ref SpriteText label, bool isLHS)
	{
		switch (label.anchor)
		{
			case SpriteText.Anchor_Pos.Lower_Left :
			case SpriteText.Anchor_Pos.Lower_Center :
			case SpriteText.Anchor_Pos.Lower_Right :
				label.SetAnchor( isLHS ? SpriteText.Anchor_Pos.Lower_Left : SpriteText.Anchor_Pos.Lower_Right );
				break;
			
			case SpriteText.Anchor_Pos.Upper_Left :
			case SpriteText.Anchor_Pos.Upper_Center :
			case SpriteText.Anchor_Pos.Upper_Right :
				label.SetAnchor( isLHS ? SpriteText.Anchor_Pos.Upper_Left : SpriteText.Anchor_Pos.Upper_Right );
				break;
			
			case SpriteText.Anchor_Pos.Middle_Left :
			case SpriteText.Anchor_Pos.Middle_Center :
			case SpriteText.Anchor_Pos.Middle_Right :
				label.SetAnchor( isLHS ? SpriteText.Anchor_Pos.Middle_Left : SpriteText.Anchor_Pos.Middle_Right );
				break;
		}
		
		label.SetAlignment( isLHS ? SpriteText.Alignment_Type.Left : SpriteText.Alignment_Type.Right );
	}

    /// <summary>
    /// Repositions both sides to keep the two labels around this position
    /// </summary>
	void Reposition()
	{
		//get real world width
		float realWorldWidth = (m_lhsText.TotalWidth + m_rhsText.TotalWidth);
		
		//deal with zoom factor
		realWorldWidth *= CONST.WIDTH_RATIO;
		
		//position them
        m_rhsText.transform.position = new Vector3((gameObject.transform.position.x + ((realWorldWidth + m_spaceBetween) / 2.0f)), m_rhsText.transform.position.y, m_rhsText.transform.position.z);
        m_lhsText.transform.position = new Vector3((gameObject.transform.position.x - ((realWorldWidth + m_spaceBetween) / 2.0f)), m_lhsText.transform.position.y, m_lhsText.transform.position.z);
	}
}
