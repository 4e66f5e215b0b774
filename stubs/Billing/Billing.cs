// Stand-in for the phone's billing service (the store's in-app billing on Android); the store is
// not here. It is set up with the game's product ids and lists each at one price. It answers a
// moment later, as the store does: every purchase unpaid (failed), every restore with nothing to
// restore, and set-up and restore fail while the phone is offline. Only a test's own call, setting
// TestPaid, makes it report a purchase or a restore.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Billing
{
	public class BillingService : MonoBehaviour
	{
		const float ANSWER_DELAY = 0.5f;
		const string PRICE = "$0.99";

		public static event Action<bool> setupFinishedEvent;
		public static event Action<Dictionary<string, string>> productsListedEvent;
		public static event Action<string> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<string[]> restoreFinishedEvent;
		public static event Action restoreFailedEvent;

		// the products the store account has paid for: set by tests only
		public static string[] TestPaid = new string[0];

		static BillingService s_service;

		string[] m_productIds = new string[0];
		readonly List<KeyValuePair<float, Action>> m_answers = new List<KeyValuePair<float, Action>>();

		// the service's object, made at the first call, lives across the scenes
		static BillingService Service
		{
			get
			{
				if (s_service == null)
				{
					GameObject go = new GameObject("BillingService");
					DontDestroyOnLoad(go);
					s_service = go.AddComponent<BillingService>();
				}
				return s_service;
			}
		}

		static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

		public static void init(string[] productIds)
		{
			Service.m_productIds = productIds;
			bool online = Online;
			Answer(() => setupFinishedEvent?.Invoke(online));
		}

		public static void queryProducts()
		{
			Dictionary<string, string> prices = Service.m_productIds.ToDictionary(id => id, id => PRICE);
			Answer(() => productsListedEvent?.Invoke(prices));
		}

		public static void purchase(string productId)
		{
			if (TestPaid.Contains(productId)) Answer(() => purchaseSucceededEvent?.Invoke(productId));
			else Answer(() => purchaseFailedEvent?.Invoke(productId + ": the purchase was not paid"));
		}

		public static void restore()
		{
			if (!Online)
			{
				Answer(() => restoreFailedEvent?.Invoke());
				return;
			}
			string[] paid = Service.m_productIds.Where(TestPaid.Contains).ToArray();
			Answer(() => restoreFinishedEvent?.Invoke(paid));
		}

		static void Answer(Action answer)
		{
			Service.m_answers.Add(new KeyValuePair<float, Action>(Time.unscaledTime + ANSWER_DELAY, answer));
		}

		void Update()
		{
			foreach (KeyValuePair<float, Action> answer in m_answers.Where(a => a.Key <= Time.unscaledTime).ToList())
			{
				m_answers.Remove(answer);
				answer.Value();
			}
		}
	}
}
