// Stand-in for the Fyber ads SDK: no ad is ever available here, and the virtual-currency server
// cannot be reached, so every request answers "not available" or an error.
using System;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat { OFFER_WALL, REWARDED_VIDEO }

	public class Ad
	{
		public AdFormat AdFormat;
		public void Start() {}
	}

	public class AdResult
	{
		public AdFormat AdFormat;
		public string Status;
		public string Message;
	}

	public class RequestError
	{
		public string Description;
	}

	public class VirtualCurrencyResponse
	{
		public double DeltaOfCoins;
		public string LatestTransactionId;
		public string CurrencyId;
		public string CurrencyName;
	}

	public class VirtualCurrencyErrorResponse
	{
		public string Type;
		public string Code;
		public string Message;
	}

	public static class FyberCallback
	{
		public static event Action<string> NativeError;
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;
		public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
		public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;

		internal static void NoAd(AdFormat format) { if (AdNotAvailable != null) AdNotAvailable(format); }

		internal static void NoCurrency()
		{
			if (VirtualCurrencyError != null)
				VirtualCurrencyError(new VirtualCurrencyErrorResponse { Type = "ERROR_NETWORK", Code = "0", Message = "the Fyber server is not reachable" });
		}
	}

	public static class FyberLogger
	{
		public static void EnableLogging(bool enable) {}
	}

	public class Settings
	{
		public Settings NotifyUserOnCompletion(bool notify) { return this; }
		public Settings NotifyUserOnReward(bool notify) { return this; }
	}

	public class Fyber
	{
		public static Fyber With(string appId) { return new Fyber(); }
		public Fyber WithSecurityToken(string token) { return this; }
		public Settings Start() { return new Settings(); }
	}

	public class RewardedVideoRequester
	{
		public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }
		public RewardedVideoRequester NotifyUserOnCompletion(bool notify) { return this; }
		public void Request() { FyberCallback.NoAd(AdFormat.REWARDED_VIDEO); }
	}

	public class OfferWallRequester
	{
		public static OfferWallRequester Create() { return new OfferWallRequester(); }
		public OfferWallRequester CloseOnRedirect(bool close) { return this; }
		public void Request() { FyberCallback.NoAd(AdFormat.OFFER_WALL); }
	}

	public class VirtualCurrencyRequester
	{
		public static VirtualCurrencyRequester Create() { return new VirtualCurrencyRequester(); }
		public void Request() { FyberCallback.NoCurrency(); }
	}
}
