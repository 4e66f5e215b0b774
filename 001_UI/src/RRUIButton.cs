/*
 * Subclass of UIButton that adds no members or behavior.
 */
using UnityEngine;

public class RRUIButton : UIButton
{
	
}
