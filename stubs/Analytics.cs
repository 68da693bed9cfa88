// Stand-in for Google Analytics V4 (GoogleAnalyticsV4, EventHitBuilder): calls print what they would send.
using System;
using UnityEngine;

public class EventHitBuilder
{
	public string category, action;
	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public string productName, bundleVersion, bundleIdentifier;
	public bool sessionStarted;
	public void StartSession()
	{
		sessionStarted = true;
		Console.WriteLine("analytics: session started");
	}
	public void LogScreen(string title) { Console.WriteLine("analytics: screen " + title); }
	/// <summary>
	/// Prints the event here instead of sending a hit to Google Analytics.
	/// </summary>
	public void LogEvent(EventHitBuilder builder) { Console.WriteLine("analytics: event " + builder.category + " / " + builder.action); }
}
