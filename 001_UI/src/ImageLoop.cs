/*
 * Cross-fades through five child background sprites in a fixed order. Start gathers them and calls
 * NextImage, which starts a fade from the first to the second. Update waits out m_delay, then
 * steps to the next image every m_LoopTimeDelta seconds and calls UpdateAlpha each frame. Only the
 * outgoing and incoming sprites stay visible.
 */
using UnityEngine;

/// <summary>
/// Cycle inside the array of UI backgrounds to loop UI effects. 
/// </summary>
public class ImageLoop : MonoBehaviour 
{
	PackedSprite[] m_PackedSprites;
	float m_fTimeDeltaSum;
	float m_fAlphaSum;
	int m_nCurIndex;
	int m_nPrevIndex;
	public float m_LoopTimeDelta = 5.0f;
	public float m_FadeTime = 1.0f;
    public float m_delay = 2.0f;

	// Use this for initialization
	void Start () 
	{
		//init vars
		m_fTimeDeltaSum = 0.0f;
		
		//find components
		m_PackedSprites = new PackedSprite[5];
		// The display order is this array order, not the order of the numbers in the child names.
		m_PackedSprites[0] = transform.FindChild("UIBackground1").GetComponent<PackedSprite>();
		m_PackedSprites[1] = transform.FindChild("UIBackground3").GetComponent<PackedSprite>();
		m_PackedSprites[2] = transform.FindChild("UIBackground4").GetComponent<PackedSprite>();
		m_PackedSprites[3] = transform.FindChild("UIBackground0").GetComponent<PackedSprite>();
		m_PackedSprites[4] = transform.FindChild("UIBackground2").GetComponent<PackedSprite>();
		m_nCurIndex = 0;
		
		NextImage();
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (m_delay <= 0.0f)
        {
            m_fTimeDeltaSum += Time.deltaTime;
            if (m_fTimeDeltaSum >= m_LoopTimeDelta)
            {
                // Subtracting rather than zeroing keeps the leftover time, so the switch period
                // does not drift.
                m_fTimeDeltaSum -= m_LoopTimeDelta;
                NextImage();
            }

            UpdateAlpha();
        }
        else m_delay -= Time.deltaTime;
	}
	
	void NextImage()
	{	
		//init alpha
		m_fAlphaSum = 0.0f;
		
		//record prev and cur
		m_nPrevIndex = m_nCurIndex;
		// Wraps around: index 4 steps to 0.
		m_nCurIndex = ((++m_nCurIndex) >= m_PackedSprites.Length ? 0 : m_nCurIndex);
		
		//auto-adjust alpha
		m_PackedSprites[m_nPrevIndex].SetColor(Color.white);
		m_PackedSprites[m_nCurIndex].SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		
		//hide & show UIs
		for (int i = 0; i < m_PackedSprites.Length; i++)
		{
			m_PackedSprites[i].spriteMesh.Hide(i != m_nCurIndex && i != m_nPrevIndex);
		}
	}
	
	void UpdateAlpha()
	{
		// Example: with m_FadeTime 1 at 60 frames per second, the fade completes after about 60
		// frames. A fade longer than m_LoopTimeDelta is cut short, because NextImage resets the
		// alpha to 0.
		m_fAlphaSum = Mathf.Clamp(m_fAlphaSum + Time.deltaTime / m_FadeTime, 0.0f, 1.0f);
		m_PackedSprites[m_nPrevIndex].SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f - m_fAlphaSum));
		m_PackedSprites[m_nCurIndex].SetColor(new Color(1.0f, 1.0f, 1.0f, m_fAlphaSum));
	}
}
