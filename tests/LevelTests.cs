/*
 * Drives the main menu through the test harness to check level selection: the details shown for a
 * season and series, browsing within the unlocked levels, the block on locked levels, gun store
 * purchases and their popups, and what PlayGame spends and stores before GamePlay loads. The last
 * two tests enter a level and check how it opens for a Rifle and a Sniper series. Progress is
 * seeded in PlayerPrefs before ToMain so that the menu reads it when it loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void SeasonButtonOpensLevelSelectionOnARealLevelOfThatSeason()
	{
		ToMain();
		// Snow Sniper level 1 asks for 2 Triceratops in 2:00 and pays 5 gold, 200 cash and 50 XP
		// with the Hunter gun. Its status text is a single space, and the same rewards are stored
		// in PlayerPrefs for later screens.
		Do("UIManager SelectSeason Snow");
		var ui = Find<UIManager>();
		Assert.Equal("Snow", PlayerPrefs.GetString("GPSeason"));
		Assert.Equal(new[] { "LevelSelection" }, Open());
		Assert.Equal(new[] { "Snow", "Sniper", "1/3", "Hunt 2 Triceratops", "2:00", "5", "200", "50", "Hunter", " " },
			new[] { ui.SEASON, ui.SERIES, ui.LEVEL, ui.OBJECTIVE, ui.LEVEL_TIME, ui.GOLD, ui.CASH, ui.XP, ui.GUN, ui.LEVEL_STATUS }.Select(t => t.text));
		Assert.Same(ui.Cloudy, ui.WEATHER_IMG.sprite);
		Assert.Equal("Hunter", ui.GUN_IMG.sprite.name);
		Assert.Equal("Triceratops", ui.DINO_IMG.sprite.name);
		Assert.True(ui._specificDino.activeSelf && !ui._allDino.activeSelf);
		// The bar fills by level number over level count: level 1 of 3 gives 1/3.
		Assert.Equal(1f / 3, ui.STATUS_BAR.fillAmount);
		Assert.Equal(new[] { 200, 5, 50 }, new[] { "CashReward", "GoldReward", "XpReward" }.Select(PlayerPrefs.GetInt));

		// Switching to Rifle shows all dinosaurs, with four Compsogn. Its 125 seconds are shown as
		// 2:05 (2 × 60 + 5).
		Do("UIManager Draw Rifle");
		Assert.True(ui._allDino.activeSelf && !ui._specificDino.activeSelf);
		Assert.Equal(4, ui._COMPSOGN);
		Assert.Same(ui.Cloudy, ui.WEATHER_IMG.sprite);
		Assert.Equal(125f, ui.GameTime);
		Assert.Equal("2:05", ui.LEVEL_TIME.text);
	}

	[Fact]
	public void BrowsingWrapsInsideTheUnlockedLevelsAndStoresTheLevelShown()
	{
		// The count is one more than the newest open level, so 4 opens Sniper on 3/3 and 3 opens
		// Rifle on 2/3. Browsing wraps: next goes from 3/3 to 1/3, and prev goes from 1/3 back to
		// 3/3.
		PlayerPrefs.SetInt("SpringSniper_LevelComp", 4);
		PlayerPrefs.SetInt("SpringRifle_LevelComp", 3);
		ToMain();
		Do("UIManager SelectSeason Spring");
		var ui = Find<UIManager>();
		Assert.Equal("3/3", ui.LEVEL.text);
		Do("UIManager nextLevel");
		Assert.Equal("1/3", ui.LEVEL.text);
		Do("UIManager prevLevel");
		Assert.Equal("3/3", ui.LEVEL.text);
		Do("UIManager prevLevel");
		Assert.Equal("2/3", ui.LEVEL.text);
		// The level last shown is stored separately for each season and series.
		Assert.Equal(2, PlayerPrefs.GetInt("SpringSniper_Level"));
		Assert.Same(ui.Cloudy, ui.WEATHER_IMG.sprite);
		Do("UIManager Draw Rifle");
		Assert.Equal("2/3", ui.LEVEL.text);
		Assert.Equal(2, PlayerPrefs.GetInt("SpringRifle_Level"));
	}

	[Fact]
	public void ALockedLevelCannotBePlayed()
	{
		ToMain();
		Do("UIManager SelectSeason Spring", "UIManager EquipAction", "GunStore BuyGun");
		var ui = Find<UIManager>();
		// Level 2 is locked because nothing has been won yet. PlayGame then does nothing: energy
		// stays at 10, no scene loads and no popup opens.
		ui.DrawUI("Spring", "Sniper", 2);
		Assert.Equal("Locked", ui.LEVEL_STATUS.text);
		Do("UIManager PlayGame", "wait 0.2");
		Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Null(Named("popup(Clone)"));
	}

	[Fact]
	public void TheGunStoreSellsTheLevelsGunAndUnlocksItsSeries()
	{
		ToMain();
		// Buying from the store opened on the main menu, before any level is chosen, must not
		// throw and spends nothing, so cash stays at 1500.
		Do("ButtonClickActions actionOfButton GunStore");
		Assert.DoesNotContain("Exception", Output("GunStore BuyGun"));
		Assert.Equal(1500, PlayerPrefs.GetInt("total_cash"));
		// Playing without the level's gun opens Empty Inventory. Its button leads to the store
		// showing the Hunter at 500 cash.
		Do("UIManager SelectSeason Spring", "UIManager PlayGame");
		Assert.Equal("Empty Inventory", Popup("popup(Clone)").Title.text);
		Do("popup(Clone) ButtonAction");
		var store = Find<GunStore>();
		Assert.Equal(new[] { "GunStore" }, Open());
		Assert.Equal(new[] { "Hunter", "500 cash", "5", "80", "60", "90" },
			new[] { store.GunName, store.Price, store.Clip, store.Accuracy, store.Damage, store.Range }.Select(t => t.text));
		Do("GunStore BuyGun");
		// 1500 - 500 = 1000; buying the gun unlocks the Sniper series and equips the Hunter.
		Assert.Equal(1000, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal("Unlocked", PlayerPrefs.GetString("Sniper_Gun"));
		Assert.Equal("Hunter", PlayerPrefs.GetString("Sniper_CurrentGunName"));

		// Marksman is priced in gold and leaves 50 gold after purchase. After 10 more gold is
		// spent, the 40 left is too little, so Insufficient Gold opens and its button leads to
		// GameStore.
		store.getDataForGun("Sniper", "Marksman");
		Do("GunStore BuyGun");
		Assert.Equal(50, PlayerPrefs.GetInt("total_gold"));
		Assert.Equal("Marksman", PlayerPrefs.GetString("Sniper_CurrentGunName"));
		GC.buyFromGold(10);
		Do("GunStore BuyGun");
		Assert.Equal(40, PlayerPrefs.GetInt("total_gold"));
		Assert.Equal("Insufficient Gold", Popup("NotEnoughGold").Title.text);
		Do("NotEnoughGold ButtonAction");
		Assert.Equal(new[] { "GameStore" }, Open());
		Do("UIManager Draw Rifle", "UIManager EquipAction");
		// Spending 700 leaves 300 cash, too little for the Rifle's gun. Insufficient Cash opens
		// and Rifle_Gun stays empty.
		GC.buyFromCash(700);
		Do("GunStore BuyGun");
		Assert.Equal("Insufficient Cash", Popup("NotEnoughCash").Title.text);
		Assert.Equal("", PlayerPrefs.GetString("Rifle_Gun"));
		Assert.Equal(300, PlayerPrefs.GetInt("total_cash"));
	}

	[Fact]
	public void PlayGameSpendsEnergyStoresTheSetupAndLoadsTheLevel()
	{
		ToMain();
		Do("UIManager SelectSeason Spring", "UIManager EquipAction", "GunStore BuyGun");
		// PlayGame is called directly so that its effects can be checked before the scene loads:
		// energy goes from 10 to 9, the level's counts, special animal and time are stored for
		// GamePlay, the banner is hidden, the energy effect plays and Loading appears. GamePlay
		// loads after 0.1 seconds.
		Find<UIManager>().PlayGame();
		Assert.Equal(9, PlayerPrefs.GetInt("curr_energy"));
		Assert.Equal(new[] { 2, 2 }, new[] { "GP_trex", "GP_comp" }.Select(PlayerPrefs.GetInt));
		Assert.Equal("T_rex", PlayerPrefs.GetString("SpecialAnimal"));
		Assert.Equal(120f, PlayerPrefs.GetFloat("GPTime"));
		Assert.False(AllAds.Instance.isBannerOnScreen());
		Assert.True(Find<UIEffects>().EnergyEffect.isPlaying);
		Assert.NotNull(Find<Loading>());
		Do("wait 0.1");
		Assert.Equal("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void PlayGameChecksTheEquippedGunAndTheEnergy()
	{
		ToMain();
		Do("UIManager SelectSeason Spring", "UIManager EquipAction", "GunStore BuyGun");
		// NAN as the equipped gun name counts as having no gun, which gives Empty Inventory. After
		// closing the popup and buying the gun, UpdateEnergy 10 takes energy from 10 to 0, so
		// PlayGame shows Low Energy, whose button opens the energy purchase popup and keeps the
		// game in Main.
		PlayerPrefs.SetString("Sniper_CurrentGunName", "NAN");
		Do("UIManager PlayGame");
		Assert.Equal("Empty Inventory", Popup("popup(Clone)").Title.text);
		Do("popup(Clone) Close", "GunStore BuyGun", "GameController UpdateEnergy 10", "UIManager PlayGame");
		Assert.Equal("Low Energy", Popup("popup(Clone)").Title.text);
		Do("popup(Clone) ButtonAction");
		Assert.Equal("Purchase Energy", Popup("EnergyPurchase").Title.text);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("curr_energy"));
	}

	[Fact]
	public void TheLevelStartsPausedBehindTheHintAndSpawnsItsAnimals()
	{
		// With music turned off before the level loads, the music source must not play. The Rifle
		// level opens behind the Hint popup with 5 targets left.
		PlayerPrefs.SetString("Musics", "False");
		ToLevel("Spring", "Rifle");
		var play = Find<GamePlayController>();
		Assert.False(play.Musics.isPlaying);
		Assert.Equal("Sensitivity Option", Popup("Hint").Title.text);
		Assert.Equal("5", play.targetText.text);
		Assert.Equal("Animal(s) Remaining", play.progressTxt.text);
		// For a second behind the hint the clock stays at 125. The level spawns 2 Allosaurus and 3
		// Compsogn, all on the ground.
		Do("wait 1");
		Assert.Equal(125f, play.time);
		Assert.Equal(new[] { "Allosaurus", "Allosaurus", "Compsogn", "Compsogn", "Compsogn" },
			Engine.Scene().Where(g => g.GetComponent<Animal>() != null).Select(g => g.name.Replace("(Clone)", "")));
		Assert.All(Engine.Scene().Where(g => g.GetComponent<Animal>() != null), g => Assert.Equal(0f, g.transform.position.y));
		// Once the hint closes, 0.9 seconds take the clock to 124.1, which is shown in whole
		// seconds as 2:04.
		Do("Hint ButtonAction", "wait 0.9");
		Assert.Equal("2:04", play.GameTimerTxt.text);
		Do("wait 3.1");
		// No banner shows during play, even after showBanner is called.
		Assert.False(AllAds.Instance.isBannerOnScreen());
		AllAds.Instance.showBanner();
		Do("wait 3");
		Assert.False(AllAds.Instance.isBannerOnScreen());
	}

	[Fact]
	public void ASniperLevelCountsOnlyItsSpecialTarget()
	{
		// With Hint stored as NotDone, the level opens without the hint and with music playing.
		// The Sniper level counts only its 2 T-Rexes, although 4 animals spawn.
		PlayerPrefs.SetString("Hint", "NotDone");
		ToLevel("Spring", "Sniper");
		var play = Find<GamePlayController>();
		Assert.Null(Named("Hint"));
		Assert.True(play.Musics.isPlaying);
		Assert.Equal("2", play.targetText.text);
		Assert.Equal("T-Rex(s) Remaining", play.progressTxt.text);
		Do("wait 0.5");
		Assert.Equal(4, Engine.Scene().Count(g => g.GetComponent<Animal>() != null));
	}
}
