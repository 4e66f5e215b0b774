/*
 * Default in-app purchase component: every operation only logs through EmptyMethod, HasInitialized
 * reports false and GetFormattedPrice returns an empty string. Results go out through the static
 * events, which listeners can subscribe to without holding an instance.
 */
using System;

namespace DorbeBex
{
	public class RRIAP : DorbeBexBase
	{
		/// <summary>
		/// Arguments are a product identifier, a quantity and a success reason.
		/// </summary>
		public static Action<string, int, ePurchaseSuccessReason> OnProductPurchasedEvent;
		public static Action OnProductPurchasedFailEvent;
		public static Action OnProductPurchasedCancelEvent;
		public static Action<bool> OnProductRestoredEvent;
		public static Action OnProductRestoreFailedEvent;
		public static Action OnInitialize;
		public static Action OnInitializeFailed;

		protected bool hasInititalized = false;
		protected bool hasProductList = false;
		protected bool canMakePayment = true;
		protected string[] productIdentifiers;
		protected string[] verificationURLs;
		protected string[] nonconsumableList;
		
		public virtual void Initialize ()
		{
			EmptyMethod();
		}

		public virtual bool HasInitialized ()
		{
			return false;
		}

		/// <summary>
		/// Read-only view of hasProductList, which this class never sets to true.
		/// </summary>
		public bool HasProductList { get { return hasProductList; } }

		public virtual void PurchaseProduct (string aProductIdentifier, int aQty = 1)
		{
			EmptyMethod();
		}

		public virtual void RestoreIAP ()
		{
			EmptyMethod();
		}

		public virtual void LoadTestProducts (string aFilename)
		{
			EmptyMethod();
		}

		public virtual string GetFormattedPrice (string aProductId)
		{
			return string.Empty;
		}

		public virtual void SendProductListRequest ()
		{
			EmptyMethod();
		}
	}
}
