// Stand-in of the Chartboost ad SDK (namespace ChartboostSDK) for Kingdom Crossing: no ad network here.
// The SDK's static events are kept with the handlers' signatures; each cache/show call answers at once through
// the matching didFailToLoad... event with CBImpressionError.InternetUnavailable, so no ad is ever cached or
// shown and no reward is ever given (didCompleteRewardedVideo never fires).
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		/// <summary>
		/// Only Default exists here; the SDK's CBLocation defines many more named locations.
		/// </summary>
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string mName;

		CBLocation (string name)
		{
			mName = name;
		}

		public override string ToString ()
		{
			return mName;
		}
	}

	/// <summary>
	/// Only InternetUnavailable is defined here; the SDK's enum lists many more error reasons.
	/// </summary>
	public enum CBImpressionError
	{
		InternetUnavailable = 1,
	}

	public class CBInPlay
	{
	}

#pragma warning disable 0067 // events of the SDK that this stand-in never raises
	public class Chartboost : MonoBehaviour
	{
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
		public static event Action<CBLocation> didDismissMoreApps;
		public static event Action<CBLocation> didCloseMoreApps;
		public static event Action<CBLocation> didClickMoreApps;
		public static event Action<CBLocation> didCacheMoreApps;
		public static event Func<CBLocation, bool> shouldDisplayMoreApps;
		public static event Action<CBLocation> didDisplayMoreApps;
		public static event Action<CBLocation, CBImpressionError> didFailToRecordClick;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDisplayRewardedVideo;
		public static event Action<CBLocation> didCacheInPlay;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
		public static event Action didPauseClickForConfirmation;
		public static event Action<CBLocation> willDisplayVideo;

		public static void cacheInterstitial (CBLocation location)
		{
			// The failure handlers run inside this call, before it returns, whereas the SDK
			// reports load results later through its callbacks.
			if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.InternetUnavailable);
		}

		public static void showInterstitial (CBLocation location)
		{
			if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.InternetUnavailable);
		}

		public static void cacheRewardedVideo (CBLocation location)
		{
			if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.InternetUnavailable);
		}

		public static void showRewardedVideo (CBLocation location)
		{
			if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.InternetUnavailable);
		}
	}
#pragma warning restore 0067
}
