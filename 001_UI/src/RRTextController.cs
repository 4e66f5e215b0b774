using UnityEngine;

// Colours a text of a button (its NORMAL or HOVER state): the colour of its material, and of its SpriteText if it has one
public class RRTextController : MonoBehaviour
{
	public void SetColor(Color col)
	{
		Renderer rend = GetComponent<Renderer>();
		if (rend != null)
			rend.material.color = col;

		SpriteText text = GetComponent<SpriteText>();
		if (text != null)
			text.SetColor(col);
	}

	public Color GetShaderColor()
	{
		Renderer rend = GetComponent<Renderer>();
		if (rend != null)
			return rend.material.color;

		SpriteText text = GetComponent<SpriteText>();
		if (text != null)
			return text.color;

		return Color.white;
	}
}
