/*
 * Drives the game through its splash, main menu, settings, currency grants, ad flows, tutorial,
 * effects and singleton by sending text commands through the GameTest helpers, then checks the
 * scene, UI texts and PlayerPrefs. Most tests begin with ToMain, which reaches the Main scene on
 * seeded defaults of 1500 cash, 100 gold, level 1 and 10 of 10 energy. Program.Register followed
 * by ToMain stands for a fresh start that keeps what PlayerPrefs holds, and that is how
 * persistence is checked. Tests that change static ad outcomes restore them in a finally block,
 * because later tests read them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void SplashBarFollowsTheLoadOfMainAndTheAdsStart()
	{
		// The bar is sampled after each of the first three engine steps, and the expected quarters
		// show it moving in equal steps toward the Main load.
		var bar = Find<StartGame>().Bar;
		var fills = new List<float>();
		for (int i = 0; i < 3; i++) { Engine.Step(); fills.Add(bar.fillAmount); }
		Assert.Equal(new[] { 0.25f, 0.5f, 0.75f }, fills);
		ToMain();
		Assert.Equal("Main", Application.loadedLevelName);
		// Exactly one AllAds object must exist in Main. By then the banner, the analytics session
		// and all three ad networks must be up.
		Assert.Single(Engine.Scene(), g => g.GetComponent<AllAds>() != null);
		Assert.True(AllAds.Instance.isBannerOnScreen());
		Assert.True(AllAds.Instance.GA.sessionStarted);
		Assert.True(HeyzapAds.started && Advertisement.isInitialized && HZVideoAd.IsAvailable());
	}

	[Fact]
	public void FirstStartSeedsThePrefsAndTheHeaderAndASecondStartKeepsThem()
	{
		ToMain();
		// First-start seeds are 1500 cash, 100 gold, 0 of 100 xp at level 1 and score 0, and on
		// the main menu the back button is labelled Exit.
		Assert.Equal(new[] { "1500", "100", "0/100", "1", "0", "Exit" }, new[] { "cashTxt", "goldTxt", "xpText", "lvlTxt", "scoreTxt", "backBtnTxt" }.Select(t => Text("GameController/" + t)));
		// Full energy is 10 of 10, so the bar reads 1.
		Assert.Equal(1f, GC.energyBar.fillAmount);
		Assert.Equal(new[] { "MainMenu" }, Open());
		Assert.Equal(10, PlayerPrefs.GetInt("total_energy"));

		// Prefs written before a restart win over the seeds, so cash 42 is shown and energy 5 of
		// 10 fills the bar to 0.5.
		PlayerPrefs.SetInt("total_cash", 42);
		PlayerPrefs.SetInt("curr_energy", 5);
		Program.Register();
		ToMain();
		Assert.Equal("42", Text("GameController/cashTxt"));
		Assert.Equal(0.5f, GC.energyBar.fillAmount);
	}

	[Fact]
	public void ButtonsAndBackWalkTheMenus()
	{
		ToMain();
		// Each pair is a button and the space-joined names of the menus open after it. Switching
		// task tabs keeps Tasks open with the new tab. Back from GunStore lands on LevelSelection
		// even though GunStore was opened from MainMenu.
		var steps = new[] {
			("play_to_levels", "SeasonSelection"), ("back", "MainMenu"), ("store", "GameStore"), ("back", "MainMenu"),
			("settings", "Settings"), ("back", "MainMenu"), ("game_tasks", "Tasks DailyTasks"), ("achievements", "Tasks GameAch"),
			("daily_tasks", "Tasks DailyTasks"), ("back", "MainMenu"), ("GunStore", "GunStore"), ("back", "LevelSelection"),
			("back", "SeasonSelection"), ("back_to_main", "MainMenu") };
		foreach (var (button, open) in steps)
		{
			Do("ButtonClickActions actionOfButton " + button);
			Assert.Equal(open, string.Join(" ", Open()));
		}
		// Walking the menus never raises the exit popup. MoreGames closes with Back and returns to
		// the main menu.
		Assert.Null(Named("Exit"));
		Do("GameController OpenMenu MoreGames", "GameController Back");
		Assert.Equal(new[] { "MainMenu" }, Open());
	}

	[Fact]
	public void BackAndEscapeOnTheMainMenuOpenOneExitPopupWhoseYesQuits()
	{
		ToMain();
		// Two Escapes and a back click on the main menu still leave a single Exit popup and log
		// the Unity ad once, so repeated requests do not stack.
		string log = Output("key Escape", "key Escape", "ButtonClickActions actionOfButton back");
		Assert.Single(Engine.Scene(), g => g.name == "Exit");
		Assert.Single(log.Split('\n'), l => l.StartsWith("ads: unity ad shown"));
		Assert.Equal("Do you want to exit?", Popup("Exit").Message.text);
		Assert.False(Engine.quitRequested);
		// Quitting is requested only by the popup's action, and that action also removes the
		// popup.
		Do("Exit ButtonAction");
		Assert.True(Engine.quitRequested);
		Assert.Null(Named("Exit"));
	}

	[Fact]
	public void SettingsAreStoredAndApplied()
	{
		ToMain();
		var buttons = Find<ButtonClickActions>();
		var clicks = buttons.GetComponent<AudioSource>();
		Assert.True(buttons.MusicSource.isPlaying && buttons.Musics.isOn && buttons.Sounds.isOn);
		// Turning music off stops the source and clears its toggle. With sound off a button click
		// plays no one-shot, and once sound is back on the next click plays ClickSound.
		Do("ButtonClickActions setMusic false", "ButtonClickActions setSound false", "ButtonClickActions actionOfButton store");
		Assert.False(buttons.MusicSource.isPlaying || buttons.Musics.isOn);
		Assert.Equal("False", PlayerPrefs.GetString("Sounds"));
		Assert.Null(clicks.lastOneShot);
		Do("ButtonClickActions setSound true", "ButtonClickActions actionOfButton store");
		Assert.Same(buttons.ClickSound, clicks.lastOneShot);

		// After a restart, the stored music off and sound on are read back into the toggles.
		Program.Register();
		ToMain();
		buttons = Find<ButtonClickActions>();
		Assert.False(buttons.MusicSource.isPlaying || buttons.Musics.isOn);
		Assert.True(buttons.Sounds.isOn);
	}

	[Fact]
	public void GrantsCountUpOnScreenThenStoreTheExactAmount()
	{
		ToMain();
		// The cash text starts counting up at once (1510 on the first step) while the stored value
		// stays 1500. Half a second later the whole 50 is stored, giving 1550.
		Do("ButtonClickActions actionOfButton cash");
		Assert.Equal("1510", Text("GameController/cashTxt"));
		Assert.Equal(1500, PlayerPrefs.GetInt("total_cash"));
		// Gold counts more slowly. At half a second the text is between 101 and 199 and the stored
		// 100 is unchanged. After ten seconds the full 100 is stored, giving 200.
		Do("ButtonClickActions actionOfButton gold", "wait 0.5");
		Assert.Equal(1550, PlayerPrefs.GetInt("total_cash"));
		Assert.InRange(int.Parse(Text("GameController/goldTxt")), 101, 199);
		Assert.Equal(100, PlayerPrefs.GetInt("total_gold"));
		Do("wait 10");
		Assert.Equal(200, PlayerPrefs.GetInt("total_gold"));
		// The xp button adds 10 and the energy button spends 1 of 10.
		Do("ButtonClickActions actionOfButton xp", "ButtonClickActions actionOfButton energy");
		Assert.Equal("10/100", Text("GameController/xpText"));
		Assert.Equal(9, PlayerPrefs.GetInt("curr_energy"));
		// EnergyAdd 5 on 9 is capped at the total of 10, and UpdateLevel 2 on level 1 gives 3.
		// Each Hunt raises the kill count both on screen and in the hunt pref.
		Do("GameController EnergyAdd 5", "GameController UpdateScore 30", "GameController UpdateLevel 2", "GameController Hunt", "GameController Hunt");
		Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));
		Assert.Equal("30", Text("GameController/scoreTxt"));
		Assert.Equal("3", Text("GameController/lvlTxt"));
		Assert.Equal("Killed : 2", GC.callback.text);
		Assert.Equal(2, PlayerPrefs.GetInt("hunt"));
	}

	[Fact]
	public void XpPastTheNeedCarriesOverIntoTheNextLevel()
	{
		ToMain();
		// The need is 100 times the level, and any excess carries over. 90 + 45 = 135 reaches
		// level 2 with 35 of 200. 35 + 165 = 200 lands exactly on level 3 with 0 of 300. Adding
		// 600 gives 600 - 300 = 300 of 400 at level 4.
		Do("GameController UpdateXP 90", "GameController UpdateXP 45");
		Assert.Equal(2, PlayerPrefs.GetInt("curr_lvl"));
		Assert.Equal(35, PlayerPrefs.GetInt("curr_xp"));
		Assert.Equal("35/200", Text("GameController/xpText"));
		Do("GameController UpdateXP 165");
		Assert.Equal("0/300", Text("GameController/xpText"));
		Assert.Equal("3", Text("GameController/lvlTxt"));
		Do("GameController UpdateXP 600");
		Assert.Equal("300/400", Text("GameController/xpText"));
		Assert.Equal("4", Text("GameController/lvlTxt"));
	}

	[Fact]
	public void EnergySpentBelowZeroResetsAndPurchasesNeedTheMoney()
	{
		ToMain();
		// Spending all 10 leaves 0. Spending 1 more would go negative, so energy is reset to the
		// full 10 instead.
		Do("GameController UpdateEnergy 10");
		Assert.Equal(0, PlayerPrefs.GetInt("curr_energy"));
		Do("GameController UpdateEnergy 1");
		Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));
		// A purchase succeeds only when the balance covers the price, and spending exactly the
		// whole balance is allowed. So 1501 of 1500 cash fails and 1500 empties it, and gold
		// behaves the same with its 100.
		Assert.False(GC.buyFromCash(1501));
		Assert.True(GC.buyFromCash(1500));
		Assert.Equal("0", Text("GameController/cashTxt"));
		Assert.False(GC.buyFromGold(101));
		Assert.True(GC.buyFromGold(100));
		Assert.Equal(0, PlayerPrefs.GetInt("total_gold"));
	}

	[Fact]
	public void PurchaseEnergyShowsFullThenBuysThenSendsToTheStore()
	{
		ToMain();
		// At full energy the purchase popup reports full energy. After spending 3 (7 left) it
		// offers the purchase, which adds one energy for 100 cash, leaving 8 energy and 1400 cash.
		Do("GameController PurchaseEnergy");
		Assert.Equal("Energy FULL", Popup("EnergyPurchase").Title.text);
		Do("EnergyPurchase ButtonAction", "GameController UpdateEnergy 3", "GameController PurchaseEnergy");
		Assert.Equal("Purchase Energy", Popup("EnergyPurchase").Title.text);
		Do("EnergyPurchase ButtonAction");
		Assert.Equal(8, PlayerPrefs.GetInt("curr_energy"));
		Assert.Equal(1400, PlayerPrefs.GetInt("total_cash"));
		// Spending 1350 leaves 50 cash, short of the 100 price. The NotEnoughCash popup appears,
		// and its button opens the GameStore with energy unchanged.
		GC.buyFromCash(1350);
		Do("GameController PurchaseEnergy");
		Assert.Equal("Insufficient Cash", Popup("NotEnoughCash").Title.text);
		Do("NotEnoughCash ButtonAction");
		Assert.Equal(new[] { "GameStore" }, Open());
		Assert.Equal(8, PlayerPrefs.GetInt("curr_energy"));
	}

	[Fact]
	public void LinksOpenTheirPagesAndTheLeaderboardLoadsItsScene()
	{
		ToMain();
		string log = Output("ButtonClickActions actionOfButton rateus", "ButtonClickActions actionOfButton Link1",
			"ButtonClickActions actionOfButton Link2", "ButtonClickActions actionOfButton Link3");
		// rateus and the three links each open a Play Store details page, four in all. The
		// leaderboard then loads scene index 3 after a short wait.
		Assert.Equal(4, log.Split('\n').Count(l => l.StartsWith("open url: https://play.google.com/store/apps/details?id=")));
		Do("ButtonClickActions actionOfButton leaderboard", "wait 0.1");
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void AWatchedVideoRewards100Cash()
	{
		ToMain();
		// This is the full rewarded path: the pre-video popup, the watch action, the completion
		// popup, and finally 100 cash added to 1500.
		Do("ButtonClickActions actionOfButton PopUpBeforeVideo");
		Assert.Equal("Watch Now", Popup("WatchVideo").ButtonText.text);
		Do("WatchVideo ButtonAction", "wait 0.1");
		Assert.Equal("Video Reward", Popup("VideoCompleted").Title.text);
		Do("VideoCompleted ButtonAction", "wait 1");
		Assert.Equal(1600, PlayerPrefs.GetInt("total_cash"));
	}

	[Fact]
	public void SkippedFailedAndUnavailableVideosSaySoAndPayNothing()
	{
		ToMain();
		// The ad outcomes are static fields shared by every test. The finally block therefore
		// restores a finished Unity ad, a complete Heyzap result and a filled Heyzap fetch,
		// whatever the assertions do.
		try
		{
			Advertisement.result = ShowResult.Skipped;
			AllAds.Instance.showUnityAdRewarded();
			Advertisement.result = ShowResult.Failed;
			AllAds.Instance.showUnityAdRewarded();
			HZIncentivizedAd.outcome = "incentivized_result_incomplete";
			AllAds.Instance.IncentivizedHeyzap();
			Do("wait 0.1");
			// A skipped Unity ad and an incomplete Heyzap video each raise VideoSkipped, hence
			// two. The failed Unity ad raises VideoFailure.
			Assert.Equal(2, Engine.Scene().Count(g => g.name == "VideoSkipped"));
			Assert.Equal("Connection Failure", Popup("VideoFailure").Title.text);
			// When a fetch brings no fill, asking for the Heyzap video shows the unavailable popup
			// at once.
			HZIncentivizedAd.fills = false;
			HZIncentivizedAd.fetch();
			AllAds.Instance.IncentivizedHeyzap();
			Assert.Equal("Video Unavailable", Popup("VideoNotAvailable").Title.text);
		}
		finally
		{
			Advertisement.result = ShowResult.Finished;
			HZIncentivizedAd.outcome = "incentivized_result_complete";
			HZIncentivizedAd.fills = true;
			HZIncentivizedAd.fetch();
		}
		// None of these outcomes completes a video or pays anything, so cash stays at 1500.
		Assert.Null(Named("VideoCompleted"));
		Assert.Equal(1500, PlayerPrefs.GetInt("total_cash"));
	}

	[Fact]
	public void GuardedAdsAreSkippedWhenAdsAreRemoved()
	{
		ToMain();
		// With ads allowed, all three interstitial kinds log a line.
		string shown = Output("AllAds ShowInterstitialAd", "AllAds ShowUnityAds", "AllAds ShowHeyzap");
		Assert.Contains("ads: interstitial shown", shown);
		Assert.Contains("ads: unity ad shown", shown);
		Assert.Contains("ads: heyzap interstitial shown", shown);
		// With NoAds set, the banner and the three interstitial kinds log nothing and the banner
		// stays off. The rewarded Heyzap video is still shown.
		PlayerPrefs.SetString("NoAds", "true");
		AllAds.Instance.hideBanner();
		Assert.Equal("", Output("AllAds showBanner", "AllAds ShowInterstitialAd", "AllAds ShowUnityAds", "AllAds ShowHeyzap"));
		Assert.False(AllAds.Instance.isBannerOnScreen());
		Assert.Contains("ads: heyzap rewarded video shown", Output("AllAds IncentivizedHeyzap"));
	}

	[Fact]
	public void TutorialStepsAndItsEnd()
	{
		ToMain();
		var tutorial = Find<TutorialGame>();
		// Only the first of the three steps is active at start. OpenStep and setTutorial each make
		// just the named step active.
		Assert.Equal(new[] { true, false, false }, tutorial.Steps.Select(s => s.activeSelf));
		Do("TutorialGame OpenStep step_2");
		Assert.Equal(new[] { false, true, false }, tutorial.Steps.Select(s => s.activeSelf));
		Do("TutorialGame setTutorial step_3 PlayButton");
		Assert.Equal(new[] { false, false, true }, tutorial.Steps.Select(s => s.activeSelf));
		// setTutorial also moves the named control under that step.
		Assert.Same(tutorial.Steps[2].transform, Named("PlayButton").transform.parent);
		// Ending the tutorial stores Done, and after a restart the tutorial object starts
		// inactive.
		Do("TutorialGame OpenStep End");
		Assert.Equal("Done", PlayerPrefs.GetString("Tutorial"));
		Program.Register();
		ToMain();
		Assert.False(Named("TutorialGame").activeSelf);
	}

	[Fact]
	public void EffectsPlayAndStop()
	{
		ToMain();
		var effects = Find<UIEffects>();
		// Effects stop on their own, and gold has already stopped at 1.1 seconds. Deactivating the
		// object stops the effects still playing, and reactivating it does not resume them.
		Do("UIEffects Show gold", "UIEffects Show energy");
		Assert.True(effects.GoldEffect.isPlaying && effects.EnergyEffect.isPlaying);
		Do("wait 1.1");
		Assert.False(effects.GoldEffect.isPlaying);
		Do("UIEffects Show cash", "UIEffects SetActive false", "UIEffects SetActive true");
		Assert.False(effects.CashEffect.isPlaying || effects.EnergyEffect.isPlaying);
	}

	/// <summary>
	/// A one-second coroutine for the singleton test.
	/// </summary>
	static IEnumerator Wait() { yield return new WaitForSeconds(1); }

	[Fact]
	public void SingletonLivesOnThePersistentManagerAndRunsAfterACoroutine()
	{
		// A singleton placed in a scene goes with it; Instance then makes a new one.
		new GameObject("Placed").AddComponent<GameControllerSingleton>();
		Program.Register();
		Do("GameControllerSingleton Instantiate");
		var manager = GameObject.Find("-SingletonManager");
		Assert.Same(manager.GetComponent<GameControllerSingleton>(), GameControllerSingleton.Instance);
		bool done = false;
		// The callback runs only after the coroutine ends: not yet at 0.9 seconds, but by the time
		// Main has loaded. The manager object also survives that scene load.
		GameControllerSingleton.Instance.ExecuteAfterCoroutine(Wait(), () => done = true);
		Do("wait 0.9");
		Assert.False(done);
		ToMain();
		Assert.True(done);
		Assert.Same(manager, GameObject.Find("-SingletonManager"));
	}
}
