using UnityEngine;

using System;
using System.Collections.Generic;

using Billing;

namespace DorbeBex
{
	public class RRIAPAndroid : RRIAP
	{
		Dictionary<string, string> m_prices = new Dictionary<string, string>();

		public RRIAPAndroid() {}

		void Start()
		{
			BillingService.setupFinishedEvent += setupFinished;
			BillingService.productsListedEvent += productsListed;
			BillingService.purchaseSucceededEvent += purchaseSucceeded;
			BillingService.purchaseFailedEvent += purchaseFailed;
			BillingService.restoreFinishedEvent += restoreFinished;
			BillingService.restoreFailedEvent += restoreFailed;
		}

		void OnDestroy()
		{
			BillingService.setupFinishedEvent -= setupFinished;
			BillingService.productsListedEvent -= productsListed;
			BillingService.purchaseSucceededEvent -= purchaseSucceeded;
			BillingService.purchaseFailedEvent -= purchaseFailed;
			BillingService.restoreFinishedEvent -= restoreFinished;
			BillingService.restoreFailedEvent -= restoreFailed;
		}

		public override bool IsImplemented() { return true; }

		public override void Initialize()
		{
			List<string> productIds = new List<string>();
			foreach( IAPKeys.ProductKeys key in Enum.GetValues( typeof( IAPKeys.ProductKeys ) ) )
			{
				productIds.Add( PluginDatabase.Instance.GetProductDefinition( key ).ProductKey );
			}
			productIdentifiers = productIds.ToArray();
			BillingService.init( productIdentifiers );
		}

		public override bool HasInitialized() { return hasInititalized; }

		public override void PurchaseProduct( string aProductIdentifier, int aQty = 1 ) { BillingService.purchase( aProductIdentifier ); }

		public override void RestoreIAP() { BillingService.restore(); }

		public override string GetFormattedPrice( string aProductId )
		{
			string price;
			return m_prices.TryGetValue( aProductId, out price ) ? price : string.Empty;
		}

		public override void SendProductListRequest() { BillingService.queryProducts(); }

		#region plugin api event handlers
		private void setupFinished( bool aIsSupported )
		{
			if ( aIsSupported )
			{
				hasInititalized = true;
				Debug.Log("<color=green>" + this.GetType().Name + " Module Initialized!</color>");
				if ( OnInitialize != null ) { OnInitialize(); }
				SendProductListRequest();
			}
			else if ( OnInitializeFailed != null ) { OnInitializeFailed(); }
		}

		private void productsListed( Dictionary<string, string> aPrices )
		{
			m_prices = aPrices;
			hasProductList = aPrices.Count > 0;
		}

		private void purchaseSucceeded( string aProductId )
		{
			if ( OnProductPurchasedEvent != null ) { OnProductPurchasedEvent( aProductId, 1, ePurchaseSuccessReason.eGoogleAndiOS ); }
		}

		private void purchaseFailed( string aError )
		{
			Debug.Log("purchase failed: " + aError);
			if ( OnProductPurchasedFailEvent != null ) { OnProductPurchasedFailEvent(); }
		}

		private void restoreFinished( string[] aProductIds )
		{
			foreach( string productId in aProductIds )
			{
				if ( OnProductPurchasedEvent != null ) { OnProductPurchasedEvent( productId, 1, ePurchaseSuccessReason.eRestored ); }
			}
			if ( OnProductRestoredEvent != null ) { OnProductRestoredEvent( aProductIds.Length > 0 ); }
		}

		private void restoreFailed()
		{
			if ( OnProductRestoreFailedEvent != null ) { OnProductRestoreFailedEvent(); }
		}
		#endregion
	}
}
