/*
 * Describes one in-app purchase product as serialized data: a consumable flag, a product
 * identifier, and per-store key strings in a full set and a lite set. Every member is a read-only
 * getter over a private serialized field, and the string fields start as empty strings, so an
 * unset key reads as empty rather than null.
 */
using UnityEngine;

[System.Serializable]
public class IAPDefinition : BasePluginDefinition
{
	#region CONSUMABLE
	/// <summary>
	/// This is only stored and returned through IsConsumable; this class treats consumable and
	/// non-consumable products the same.
	/// </summary>
	[SerializeField]
	private bool isConsumable;
	public bool IsConsumable
	{
		get 
		{
			return this.isConsumable;
		}
	}
	#endregion

	#region PRODUCT IDENTIFIER
	[SerializeField]
	private string productIdentifier = string.Empty;
	public string ProductIdentifier
	{
		get
		{
			return this.productIdentifier;
		}
	}
	#endregion

	#region Keys
	#region FULL
	[SerializeField]
	[Header("Full")]
	private string androidKeyFull = string.Empty;
	[SerializeField]
	private string amazonKeyFull = string.Empty;
	/// <summary>
	/// Amazon TV has only this one key, and the Lite group below has no matching field.
	/// </summary>
	[SerializeField]
	private string amazonTVKey = string.Empty;
	[SerializeField]
	private string iOSKeyFull = string.Empty;
	[SerializeField]
	private string wsaKeyFull = string.Empty;
	[SerializeField]
	private string wpKeyFull = string.Empty;
	[SerializeField]
	private string tvOSKeyFull = string.Empty;

	public string AndroidKeyFull
	{
		get
		{
			return this.androidKeyFull;
		}
	}

	public string AmazonKeyFull
	{
		get
		{
			return this.amazonKeyFull;
		}
	}

	public string AmazonTVKey
	{
		get
		{
			return this.amazonTVKey;
		}
	}

	public string IOSKeyFull
	{
		get
		{
			return this.iOSKeyFull;
		}
	}

	public string WSAKeyFull
	{
		get
		{
			return this.wsaKeyFull;
		}
	}

	public string WPKeyFull
	{
		get
		{
			return this.wpKeyFull;
		}
	}

	public string TVOSKeyFull
	{
		get
		{
			return this.tvOSKeyFull;
		}
	}
	#endregion

	#region LITE
	[SerializeField]
	[Header("Lite")]
	private string androidKeyLite = string.Empty;
	[SerializeField]
	private string amazonKeyLite = string.Empty;
	[SerializeField]
	private string iOSKeyLite = string.Empty;
	[SerializeField]
	private string wsaKeyLite = string.Empty;
	[SerializeField]
	private string wpKeyLite = string.Empty;
	[SerializeField]
	private string tvOSKeyLite = string.Empty;

	public string AndroidKeyLite
	{
		get
		{
			return this.androidKeyLite;
		}
	}

	public string AmazonKeyLite
	{
		get
		{
			return this.amazonKeyLite;
		}
	}

	public string IOSKeyLite
	{
		get
		{
			return this.iOSKeyLite;
		}
	}

	public string WSAKeyLite
	{
		get
		{
			return this.wsaKeyLite;
		}
	}

	public string WPKeyLite
	{
		get
		{
			return this.wpKeyLite;
		}
	}

	public string TVOSKeyLite
	{
		get
		{
			return this.tvOSKeyLite;
		}
	}
	#endregion

	/// <summary>
	/// Always returns the Android lite key, whatever platform or full/lite choice the caller has in
	/// mind; other store keys are reachable only through their own getters.
	/// </summary>
	public string ProductKey
	{
		get
		{
			return this.androidKeyLite;
		}
	}
	#endregion
}
