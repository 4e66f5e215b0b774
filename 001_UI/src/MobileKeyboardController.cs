/*
 * Shows the on-screen keyboard for a text label and passes the result back by message.
 * ShowKeyBoard stores the target label, callback and length limit and raises a flag, and the next
 * FixedUpdate opens the keyboard. Once input is done without cancel, the text is cut to the limit,
 * shown upper-cased, and sent in its entered case to the named method.
 */
using UnityEngine;

public class MobileKeyboardController : MonoBehaviour
{	
	private SpriteText spText			= null;
	private bool openKeyBoard			= false;
	private TouchScreenKeyboard keyboard = null;
	private MonoBehaviour scriptToCall 	= null;
	
	private string textInput  = "NAME";
	private string textTitle  = "TITLE";
	private string textOutput = "NAME";
	private string methodToCall = string.Empty;
	
	private int textLimit = 16;
 
	void FixedUpdate ()
	{
		if (openKeyBoard) {
			openKeyBoard = false;
			keyboard = TouchScreenKeyboard.Open (textInput, TouchScreenKeyboardType.ASCIICapable, false, false, false, false, textTitle);
		}
		
		if (keyboard != null && keyboard.done && !keyboard.wasCanceled)
		{
			textInput = keyboard.text;
			print ("Keyboard Text: " + textInput);
			keyboard = null;
			
			// With a limit of 16, a 20-character entry keeps its first 16 characters.
			if (textInput.Length > textLimit)
				textInput = textInput.Substring (0, textLimit);
			
			spText.Text = textInput.ToUpper();
			scriptToCall.SendMessage(methodToCall, textInput);
		}
	}
	
	public void ShowKeyBoard (SpriteText textRef, MonoBehaviour mono, string callback, int limit, string str = "ENTER TEXT", string title = "TITLE")
	{
		RRControllerKeyboard ck = RRInput.Instance.GetController(eControllerType.Keyboard) as RRControllerKeyboard;
		
		if(ck != null) // Disable Navigation
			ck.OnlyNavWithArrows = true;
		
		spText = textRef;
		textInput = str;
		textTitle = title;
		
		scriptToCall = mono;
		methodToCall = callback;
		
		textLimit = limit;
		openKeyBoard = true;
	}
}
