using UnityEngine;

/// <summary>
/// Auto-selects the font to use based on the current language.
/// </summary>
public class AutoFont : MonoBehaviour
{
	public LanguageCode[] m_languages; //Warn: must be 1-1 with m_changedFonts
	public TextAsset[] m_changedFonts; //warn: must be 1-1 with changedFontMats
	public Material[] m_changedFontMats; //warn: must be 1-1 with m_changedFonts
	
	SpriteText m_label;

	void Awake(){
		m_label = gameObject.GetComponent<SpriteText>();		
	}
	
	void Start()
	{
		m_label.delOnTextEdit = RefreshFont;

		//set font
		RefreshFont();
	}
	
	public void RefreshFont()
	{
		for (int i = 0; i < m_languages.Length; i ++)
		{
			if(m_languages[i] == Language.CurrentLanguage())
			{
				m_label.SetFont(m_changedFonts[i], m_changedFontMats[i]);
				break;
			}
		}
	}
}
