// Stand-in for the Unity Ads and Heyzap SDKs: each call prints what it would do and keeps the state the scripts read; no ad network is reached.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>What a video answers: it plays to its end unless a test says otherwise.</summary>
		public static ShowResult result = ShowResult.Finished;
		public static bool isInitialized { get; private set; }
		public static void Initialize(string gameId)
		{
			isInitialized = true;
			Console.WriteLine("ads: unity ads initialized");
		}
		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			Console.WriteLine("ads: unity ad shown (" + zoneId + ")");
			if (options != null && options.resultCallback != null)
			{
				ShowResult answer = result;
				Engine.Later(() => options.resultCallback(answer));
			}
		}
	}
}

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		public static bool started;
		public static void Start(string publisherId, int options)
		{
			started = true;
			Console.WriteLine("ads: heyzap started");
		}
	}

	public static class HZVideoAd
	{
		public static bool available;
		public static void Fetch() { available = true; }
		public static bool IsAvailable() { return available; }
		/// <summary>Videos are fetched again on their own, so one stays available.</summary>
		public static void Show() { Console.WriteLine("ads: heyzap video shown"); }
	}

	public static class HZInterstitialAd
	{
		public static void show() { Console.WriteLine("ads: heyzap interstitial shown"); }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static AdDisplayListener listener;
		public static bool available;
		/// <summary>What a rewarded video tells its listener: complete unless a test says otherwise.</summary>
		public static string outcome = "incentivized_result_complete";
		/// <summary>Whether a fetch fills; only a test turns it off.</summary>
		public static bool fills = true;

		public static void Fetch() { available = fills; }
		public static void fetch() { Fetch(); }
		public static bool isAvailable() { return available; }
		public static void setDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
		public static void show()
		{
			available = false;
			Console.WriteLine("ads: heyzap rewarded video shown");
			string answer = outcome;
			Engine.Later(() => listener?.Invoke(answer, ""));
		}
	}
}
