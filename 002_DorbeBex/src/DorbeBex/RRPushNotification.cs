/*
 * Push-notification registration: Register only logs here, StartJob posts a form to SERVER_URL and
 * logs the outcome, and SimpleTripleDes turns a string into hex ciphertext.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace DorbeBex
{
	public class RRPushNotification : DorbeBexBase
	{
		public static string APP_NAME = string.Empty;

		protected static string SERVER_URL = string.Empty;

		public virtual void Register()
		{
			EmptyMethod();
		}

		/// <summary>
		/// Must run as a coroutine; it yields until the request finishes, logs the result, then
		/// disposes the request.
		/// </summary>
		protected IEnumerator StartJob(WWWForm aForm)
		{
			WWW download = new WWW(SERVER_URL, aForm);
			yield return download;
			if(download.error != null)
			{
				Debug.LogError("Registering 3rd party server failed! " + download.error);
			}
			else
			{
				Debug.Log("Device registered to 3rd party server successfully!");
			}
			download.Dispose();
		}
		
		/// <summary>
		/// Uses the ASCII bytes of fixed literals as a 24-byte key and 8-byte IV, with CBC and zero
		/// padding, so a 5-character input pads to one 8-byte block and returns 16 hex characters.
		/// </summary>
		public static string SimpleTripleDes(string aData)
	    {
	       	byte[] keyArray = Encoding.ASCII.GetBytes("REPLACE_WITH_24CHAR_KEY!");
			byte[] ivArray = Encoding.ASCII.GetBytes("IV_HERE!");
	        byte[] toEncryptArray = Encoding.ASCII.GetBytes(aData);
			byte[] encArray = new byte[] {};
			
			TripleDES tripDes = TripleDES.Create();
			tripDes.IV = ivArray;
			tripDes.Key = keyArray;
			tripDes.Mode = CipherMode.CBC;
			tripDes.Padding = PaddingMode.Zeros;
			
			ICryptoTransform cTransform = tripDes.CreateEncryptor();
			
			encArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
	 	
	        return ByteArrayToString(encArray);
	    }
		
		public static string ByteArrayToString(byte[] aBa)
		{
		   	string hex = BitConverter.ToString(aBa);
		   	// BitConverter yields pairs like 0A-1B; removing the dashes gives 0A1B.
		   	return hex.Replace("-", string.Empty);
		}
	}
}
