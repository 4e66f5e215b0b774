using UnityEngine;

public class SpriteTextNew : SpriteText
{
	
}
