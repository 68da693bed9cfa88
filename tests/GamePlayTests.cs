/*
 * Plays levels through the test harness and checks the game-play rules: the timer and the loss it
 * ends in, winning and unlocking, the results screen and its rewards, pause and its buttons, how
 * animals wander and attack, the bullet camera, the seasonal scenery and the ground splashes. Each
 * test enters a level by season and series, drives it with Do commands and waits, and reads the
 * outcome back from PlayerPrefs, scene objects and logged output. Play and Animals search the
 * scene again on every call, so after a reload they return the new objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GamePlayTests : GameTest
{
	/// <summary>
	/// Found again on every read, so after a replay it returns the new controller; the pause test
	/// relies on this for its Assert.NotSame check.
	/// </summary>
	static GamePlayController Play { get { return Find<GamePlayController>(); } }

	/// <summary>
	/// Returns the Animal components of all scene objects in scene order and skips objects that
	/// have none.
	/// </summary>
	static Animal[] Animals() { return Engine.Scene().Select(g => g.GetComponent<Animal>()).Where(a => a != null).ToArray(); }

	[Fact]
	public void TheTimerRunsOutUnderOneSecondAndTheLevelIsLost()
	{
		ToLevel("Spring", "Rifle");
		// Closes the hint popup that the level opens with. The level starts paused behind that
		// popup, so the clock would not run without this step.
		Do("Hint ButtonAction");
		GamePlayController play = Play;
		// Steps while one more frame would still leave at least a second, with a cap of 5000
		// frames. The next step is therefore the one that crosses 1. For example, with 1.01 left
		// and a 0.02 frame, 1.01 - 0.02 = 0.99 is below 1, so the loop stops while the clock still
		// shows 0:01.
		for (int i = 0; i < 5000 && play.time - Time.deltaTime >= 1; i++) Engine.Step();
		Assert.Equal("0:01", play.GameTimerTxt.text);
		Assert.Equal("", PlayerPrefs.GetString("GameStatus"));
		Engine.Step();
		Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
		Assert.Equal("0:00", play.GameTimerTxt.text);
		Assert.False(play.ControllerObj.activeSelf);
		// The loss shows a video ad about a second later. Shortly after that the game is back in
		// Main with the "GameUp Menu" results screen open.
		Assert.Contains("ads: heyzap video shown", Output("wait 1.2"));
		Do("wait 0.2");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.NotNull(Named("GameUp Menu"));
		// The Rifle level lasts 125 seconds and ran out in full, so Timer holds about that much;
		// the range leaves room for the frames around the end.
		Assert.InRange(PlayerPrefs.GetFloat("Timer"), 125f, 127f);
	}

	[Fact]
	public void ReachingTheTargetWinsAndUnlocksTheNextLevel()
	{
		ToLevel("Spring", "Sniper");
		// Of the two T-Rexes that Spring Sniper level 1 asks for, one kill is counted here. The
		// bonuses of 40 and 10 add up to the LevelBonus of 50 checked below, and PlayerGameScore
		// keeps the single score of 150.
		Do("Hint ButtonAction", "GamePlayController getScore 150", "GamePlayController addBonus 40", "GamePlayController addBonus 10",
			"GamePlayController getHitPoint Head", "GamePlayController getTarget 1");
		GamePlayController play = Play;
		Assert.Equal(new[] { "1", "150", "Head Shot" }, new[] { play.targetText, play.scoreTxt, play.hitText }.Select(t => t.text));
		Assert.Equal("", PlayerPrefs.GetString("GameStatus"));
		// The second kill meets the target and wins. Winning level 1 raises SpringSniper_LevelComp
		// to 3, which unlocks level 2 (LevelTests shows that the count is one more than the newest
		// open level).
		Do("GamePlayController getTarget 1");
		Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
		Assert.Equal(3, PlayerPrefs.GetInt("SpringSniper_LevelComp"));
		Assert.Equal(new[] { 50, 150 }, new[] { "LevelBonus", "PlayerGameScore" }.Select(PlayerPrefs.GetInt));
		// A win shows a Unity ad, where a loss shows a video ad.
		Assert.Contains("ads: unity ad shown", Output("wait 1.2"));
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.NotNull(Named("GameUpMenu"));
	}

	[Fact]
	public void OnlyWinningTheNewestLevelUnlocksAnotherAndShotgunKillsCountApart()
	{
		// A count of 3 opens the menu on level 2, the newest open level. prevLevel moves back to
		// level 1, so winning that older level must leave the count at 3.
		PlayerPrefs.SetInt("SpringSniper_LevelComp", 3);
		ToMain();
		Do("UIManager SelectSeason Spring", "UIManager prevLevel", "UIManager EquipAction", "GunStore BuyGun", "UIManager PlayGame", "wait 0.1",
			"Hint ButtonAction", "GamePlayController getTarget 1", "GamePlayController getTargetKilledShotgun 1");
		Assert.Equal("1", Play.targetText.text);
		Assert.Equal("", PlayerPrefs.GetString("GameStatus"));
		Do("GamePlayController getTargetKilledShotgun 1");
		Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
		Assert.Equal(3, PlayerPrefs.GetInt("SpringSniper_LevelComp"));
	}

	[Fact]
	public void PauseStopsTheTimerAndItsButtonsReplayOrLeave()
	{
		ToLevel("Spring", "Rifle");
		Do("Hint ButtonAction", "wait 2");
		// Pausing shows a Unity ad and opens PauseMenu. The clock reads the same after two more
		// seconds, which shows the timer is stopped.
		string log = Output("GamePlayController Hud pause");
		Assert.Contains("ads: unity ad shown", log);
		Assert.NotNull(Named("PauseMenu"));
		float left = Play.time;
		Do("wait 2");
		Assert.Equal(left, Play.time);
		GamePlayController before = Play;
		// Replay shows an interstitial ad and reloads GamePlay with a new controller.
		Assert.Contains("ads: interstitial shown", Output("GamePlayController pauseButtonsAction replay"));
		Assert.Equal("GamePlay", Application.loadedLevelName);
		Assert.NotSame(before, Play);
		// Timer is read at this point so that the later check measures only the next stretch: one
		// more second plus the main button gives a rise of 1 to 1.2.
		float timer = PlayerPrefs.GetFloat("Timer");
		Assert.InRange(timer, 4f, 5f);
		Do("wait 1", "GamePlayController pauseButtonsAction main");
		Assert.Equal("Main", Application.loadedLevelName);
		// Leaving for Main sets GameStatus to NONE, so only the main menu opens and no results
		// screen is shown.
		Assert.Equal("NONE", PlayerPrefs.GetString("GameStatus"));
		Assert.Equal(new[] { "MainMenu" }, Open());
		Assert.InRange(PlayerPrefs.GetFloat("Timer") - timer, 1f, 1.2f);
	}

	[Fact]
	public void AWinsResultsCountTheXpUpAndCollectPaysTheRewards()
	{
		ToLevel("Spring", "Rifle");
		// Five kills meet the Rifle level's target of 5 and win, with a bonus of 30 and a score of
		// 70.
		Do("Hint ButtonAction", "GamePlayController addBonus 30", "GamePlayController getScore 70", "GamePlayController getTarget 5");
		// The played level, Spring Rifle 1 in GameData.xml, pays 200 cash, 5 gold and 50 XP; the unlocked level 2 pays more.
		Assert.Contains("analytics: event Game Completed  Rifle Level 1 / Completed", Output("wait 1.2"));
		Assert.Equal(new[] { "LevelSelection" }, Open());
		var results = Named("GameUpMenu").GetComponent<GameUp>();
		Assert.False(results.CollectButtton.activeSelf);
		// LiveDeerObj stays hidden while the results screen is up and shows again once the rewards
		// are collected.
		Assert.False(GC.LiveDeerObj.activeSelf);
		// After three seconds the reward counters have finished. The 30 is the bonus from
		// addBonus, and "50/100" shows the level's 50 XP against the 100 needed.
		Do("wait 3");
		Assert.Equal(new[] { "200", "5", "30" }, new[] { results.LevelRewardCash, results.LevelRewardGold, results.BonusRewardCash }.Select(t => t.text));
		Assert.Equal("50/100", results.XPNeededTxt.text);
		Assert.Equal(50, PlayerPrefs.GetInt("curr_xp"));
		Assert.True(results.CollectButtton.activeSelf);
		int cash = PlayerPrefs.GetInt("total_cash"), gold = PlayerPrefs.GetInt("total_gold");
		// Collecting adds 200 + 30 cash and 5 gold to the totals and stores the score of 70. The
		// 12-second wait lets the screen close. The result keys are then removed, so the next load
		// of Main opens no results screen.
		Do("GameUpMenu collectReward", "wait 12");
		Assert.Equal(cash + 200 + 30, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(gold + 5, PlayerPrefs.GetInt("total_gold"));
		Assert.Equal(70, PlayerPrefs.GetInt("player_score"));
		Assert.False(GamePlayController.isOver);
		Assert.False(PlayerPrefs.HasKey("CashReward") || PlayerPrefs.HasKey("LevelBonus") || PlayerPrefs.HasKey("GameStatus"));
		Assert.Null(Named("GameUpMenu"));
		Assert.True(GC.LiveDeerObj.activeSelf);
	}

	[Fact]
	public void ALossPaysBonusAndScoreAndEveryThirdResultAsksForAReview()
	{
		// Seeds a lost level before Main loads. GameStatus GameOver makes Main open the results
		// screen over LevelSelection, and ReviewCount 2 makes this result the third one.
		PlayerPrefs.SetString("GameStatus", "GameOver");
		PlayerPrefs.SetInt("LevelBonus", 25);
		PlayerPrefs.SetInt("PlayerGameScore", 60);
		PlayerPrefs.SetInt("ReviewCount", 2);
		ToMain();
		Assert.Equal(new[] { "LevelSelection" }, Open());
		Assert.True(Named("GameUp Menu").GetComponent<GameUp>().CollectButtton.activeSelf);
		string log = Output("GameUp Menu Continue", "wait 1");
		Assert.DoesNotContain("error", log);
		// 1525 is the starting 1500 cash (the amount LevelTests sees before any purchase) plus the
		// 25 bonus.
		Assert.Equal(1525, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(60, PlayerPrefs.GetInt("player_score"));
		// The third result sets ReviewCount back to 0 and opens a popup with a REVIEW button.
		// Pressing it opens a Google Play store page and stores Review as Done.
		Assert.Equal(0, PlayerPrefs.GetInt("ReviewCount"));
		Assert.Equal("REVIEW", Popup("popup(Clone)").ButtonText.text);
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=", Output("popup(Clone) ButtonAction"));
		Assert.Equal("Done", PlayerPrefs.GetString("Review"));
	}

	[Fact]
	public void AnimalsWanderRoundThemselvesOrThePlayerByTheSeries()
	{
		ToLevel("Spring", "Rifle");
		Do("Hint ButtonAction", "wait 1");
		Animal animal = Animals()[0];
		// From (80, 0, 80), far from the origin, getPos uses a walkRadius of 25 and picks a point
		// within 40 of the origin rather than near the animal.
		animal.transform.position = new Vector3(80, 0, 80);
		// A pick that finds no NavMesh point gives Infinity and is tried again, as move does.
		Vector3 point = Enumerable.Range(0, 100).Select(_ => animal.getPos()).First(p => p.x != Mathf.Infinity);
		Assert.Equal(25f, animal.walkRadius);
		Assert.InRange(Vector3.Distance(point, Vector3.zero), 0, 40);
		// Near the origin, at (10, 0, 0), the radius drops to 15 and the point stays within 25 of
		// the animal itself.
		animal.transform.position = new Vector3(10, 0, 0);
		point = Enumerable.Range(0, 100).Select(_ => animal.getPos()).First(p => p.x != Mathf.Infinity);
		Assert.Equal(15f, animal.walkRadius);
		Assert.InRange(Vector3.Distance(point, animal.transform.position), 0, 25);

		// In the Sniper series the radius set by hand (40) is kept even far from the origin, and
		// the point is picked around the animal.
		PlayerPrefs.SetString("GPSeries", "Sniper");
		animal.walkRadius = 40;
		animal.transform.position = new Vector3(80, 0, 80);
		point = animal.getPos();
		Assert.Equal(40f, animal.walkRadius);
		Assert.InRange(Vector3.Distance(point, animal.transform.position), 0, 40);
	}

	[Fact]
	public void AnimalsWalkAndIdleRunOnAlertAndAttackersEndTheLevel()
	{
		ToLevel("Spring", "Sniper");
		Do("Hint ButtonAction", "wait 0.5");
		Animal[] animals = Animals();
		Vector3[] start = animals.Select(a => a.transform.position).ToArray();
		var seen = new System.Collections.Generic.HashSet<string>();
		System.Func<bool> moved = () => animals.Where((a, n) => Vector3.Distance(a.transform.position, start[n]) > 1).Any();
		// Steps for up to 1800 frames, until some animal has played walk, some has played idle and
		// at least one has moved more than a unit. playing is null between clips, so seen may also
		// hold null.
		for (int i = 0; i < 1800 && !(seen.Contains("walk") && seen.Contains("idle") && moved()); i++)
		{
			Engine.Step();
			foreach (Animal a in animals) seen.Add(a.GetComponent<Animation>().playing);
		}
		Assert.Contains("walk", seen);
		Assert.Contains("idle", seen);
		Assert.Contains(animals, a => Vector3.Distance(a.transform.position, start[System.Array.IndexOf(animals, a)]) > 1);

		// After one step, a hit animal's agent speed is 0. That animal is left out of the alert
		// check below.
		animals[2].SendMessage("getHitted");
		Engine.Step();
		Assert.Equal(0f, animals[2].agent.speed);

		// With the static Animal.Alert set, every other animal is running within 1.1 seconds. The
		// 25 seconds that follow let the attackers end the level as lost.
		Do("Animal Alert True", "wait 1.1");
		Assert.All(animals.Where(a => a != animals[2]), a => Assert.Equal("run", a.GetComponent<Animation>().playing));
		Assert.Equal("", PlayerPrefs.GetString("GameStatus"));
		Do("wait 25");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
		// Alert is static, so it is cleared here to keep it out of later tests.
		Animal.Alert = false;
	}

	[Fact]
	public void ALongShotSlowsTimeFollowsTheBulletAndLeavesTheCameraBehind()
	{
		ToLevel("Spring", "Rifle");
		GameObject bullet = Named("Bullet");
		var shot = bullet.GetComponent<Bullet_Preset_Controller>();
		var blur = shot.Cam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>();
		// Blur starts off so that the loop can see the bullet camera turn it on and then off
		// again.
		blur.enabled = false;
		Do("Bullet SetActive true");
		Assert.True(shot.StartCam && shot.Cam.activeSelf);
		// The long shot slows time to between 0.05 and 0.08 while the bullet camera follows the
		// bullet.
		Assert.InRange(Time.timeScale, 0.05f, 0.08f);
		bool blurred = false, drifted = false;
		// Steps while StopMovement holds, for at most 2000 frames. drifted records the camera
		// pulling back to a negative local z after the blur has come on and gone off.
		for (int i = 0; i < 2000 && shot.StopMovement; i++)
		{
			Engine.Step();
			blurred |= blur.enabled;
			drifted |= blurred && !blur.enabled && shot.Cam.transform.localPosition.z < 0;
		}
		Assert.True(blurred && drifted);
		Assert.True(shot.Explosion.activeSelf);
		Assert.False(shot.ChildBullet.GetComponent<MeshRenderer>().enabled);
		// When the bullet stops, the camera is detached from its parent, time runs at half speed,
		// the explosion shows and the bullet mesh is hidden. About 4 seconds later, time is back
		// to 1 and the bullet and camera compare equal to null because they have been destroyed.
		Assert.Null(shot.Cam.transform.parent);
		Assert.Equal(0.5f, Time.timeScale);
		Do("wait 4.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(bullet == null && shot.Cam == null);
	}

	[Fact]
	public void AShortShotTurnsTheCameraOff()
	{
		ToLevel("Spring", "Rifle");
		// Moving the target makes this a short shot, so the bullet camera never turns on and time
		// keeps its normal speed.
		Do("Target set_position 500,1,20", "Bullet SetActive true");
		var shot = Named("Bullet").GetComponent<Bullet_Preset_Controller>();
		Assert.False(shot.StartCam || shot.Cam.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheSeasonPicksTheSceneryAndKeysStepThroughItClamped()
	{
		ToLevel("Snow", "Sniper");
		var scenery = Find<SceneManager>();
		// A Snow level shows the snow skybox, ground texture and light colour, with the jungle
		// shown and the desert hidden.
		Assert.Same(scenery.snow, RenderSettings.skybox);
		Assert.Same(scenery.snow_Ground, scenery.ground.mainTexture);
		Assert.Equal((Color)scenery.DirectionLightColor_SnowDay, scenery.directionalLightObj.color);
		Assert.True(scenery._jungle.activeSelf && !scenery._desert.activeSelf);
		// Alpha1 steps back and Alpha2 steps forward through the sceneries. Seven Alpha2 presses
		// stop at autumn dusk instead of going past the last one, and one Alpha1 then returns to
		// plain autumn.
		Do("key Alpha1", "wait 0.1");
		Assert.Same(scenery.spring, RenderSettings.skybox);
		for (int i = 0; i < 7; i++) Do("key Alpha2");
		Assert.Same(scenery.autumn_dusk, RenderSettings.skybox);
		Assert.Same(scenery.autumn_Trees, scenery.trees.mainTexture);
		Assert.True(scenery._desert.activeSelf && !scenery._jungle.activeSelf);
		Do("key Alpha1");
		Assert.Same(scenery.autumn, RenderSettings.skybox);

		// Reaches an Autumn level the way a player would: choose the season, equip and buy the
		// gun, then play.
		Do("GamePlayController pauseButtonsAction main", "UIManager SelectSeason Autumn", "UIManager EquipAction", "GunStore BuyGun", "UIManager PlayGame", "wait 0.1");
		Assert.Same(Find<SceneManager>().autumn_dusk, RenderSettings.skybox);
	}

	[Fact]
	public void ParticlesThatReachTheGroundSplashOnceAndTheSplashGoes()
	{
		ToLevel("Spring", "Rifle");
		var emitter = Named("Emitter").GetComponent<ParticleEmitter>();
		GameObject splash = null;
		// In the stub emitter, a particle that touches the ground gets more energy than maxEnergy.
		// This check shows that the game removes such particles by the end of every step.
		for (int i = 0; i < 100 && splash == null; i++)
		{
			Engine.Step();
			splash = Named("Splash(Clone)");
			Assert.All(emitter.particles, p => Assert.True(p.energy <= emitter.maxEnergy));
		}
		Assert.Equal(0f, splash.transform.position.y);
		// The next step may add at most one more splash, so a particle that has already splashed
		// does not splash again.
		int splashes = Engine.Scene().Count(g => g.name == "Splash(Clone)");
		Engine.Step();
		Assert.True(Engine.Scene().Count(g => g.name == "Splash(Clone)") <= splashes + 1);
		// The splash is gone within half a second.
		Do("wait 0.5");
		Assert.True(splash == null);
	}
}
