// Stand-in for the Android native plugin: SA_Singleton, AdMob (AndroidAdMobController, GoogleMobileAdBanner) and AndroidGoogleAnalytics; calls print what they would do.
using System;
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
	static T _instance;
	public static T instance { get { return _instance == null ? (_instance = new T()) : _instance; } }
}

public enum GoogleGender { Male }
public enum AndroidMonth { MARCH }
public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner
{
	public bool IsOnScreen { get; private set; }
	public void Show()
	{
		IsOnScreen = true;
		Console.WriteLine("ads: banner shown");
	}
	public void Hide()
	{
		IsOnScreen = false;
		Console.WriteLine("ads: banner hidden");
	}
}

public class AndroidAdMobController
{
	public bool interstitialLoaded;

	public void Init(string adUnitId) { Console.WriteLine("ads: admob initialized"); }
	public void SetInterstisialsUnitID(string adUnitId) { }
	public void SetGender(GoogleGender gender) { }
	public void AddKeyword(string keyword) { }
	public void SetBirthday(int year, AndroidMonth month, int day) { }
	public void TagForChildDirectedTreatment(bool tag) { }
	public void StartInterstitialAd() { }
	public void LoadInterstitialAd() { interstitialLoaded = true; }
	public void ShowInterstitialAd()
	{
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		Console.WriteLine("ads: interstitial shown");
	}
	/// <summary>
	/// The anchor and size are ignored here, whereas the plugin places a banner of that size at
	/// that anchor. Show and Hide only flip IsOnScreen and print.
	/// </summary>
	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return new GoogleMobileAdBanner(); }
}

public class AndroidGoogleAnalytics
{
	public void SendView(string screen) { Console.WriteLine("analytics: view " + screen); }
}
