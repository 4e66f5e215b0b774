/*
 * Holds one controller-navigable control: its GameObject, the neighbors reached by moving left,
 * right, up or down, its highlight actions, and the method name that selecting it invokes.
 */
using UnityEngine;

public class UIButtonNavigation
{
	public GameObject owner;

	public GameObject[] leftNav;

	public GameObject[] rigthNav;

	public GameObject[] upNav;

	public GameObject[] downNav;

	public NavigationAction selectionAction;

	public NavigationAction deSelectionAction;

	private string callBack;

	public string CallBack
	{
		get
		{
			// With no explicit callback, the getter falls back to the owner's UIButton
			// methodToInvoke. Without a UIButton it logs an error and returns an empty string.
			if (this.callBack == null)
			{
				UIButton component = this.owner.GetComponent<UIButton>();
				if (component != null)
				{
					return component.methodToInvoke;
				}
				UnityEngine.Debug.LogError("Call Back can't be null!");
				return string.Empty;
			}
			else
			{
				return this.callBack;
			}
		}
		set
		{
			this.callBack = value;
		}
	}

	public UIButtonNavigation(GameObject ownerB, GameObject[] leftB, GameObject[] rightB, GameObject[] upB, GameObject[] downB, string func, NavigationAction selectAction = NavigationAction.HighLightItem, NavigationAction deselectAction = NavigationAction.HighLightItem)
	{
		this.owner = ownerB;
		this.leftNav = leftB;
		this.rigthNav = rightB;
		this.upNav = upB;
		this.downNav = downB;
		this.callBack = func;
		this.selectionAction = selectAction;
		this.deSelectionAction = deselectAction;
	}
}
