/*
 * Checks the daily tasks and achievements: the kill counters kept by GameConstants, the task and
 * achievement rows with their claim popups and rewards, the count of remaining daily tasks, and
 * the day rollover. A restart is Program.Register followed by ToMain, which keeps PlayerPrefs. An
 * older Day pref stands for a new day.
 */
using System;
using UnityEngine;
using Xunit;

public class TasksTests : GameTest
{
	/// <summary>
	/// True while some task is claimable, read from the isClaim flag on the Animator of the object
	/// tagged Tasks.
	/// </summary>
	static bool Badge { get { return GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"); } }

	[Fact]
	public void KillCountersAddAndTheDailyOnesReset()
	{
		ToMain();
		// Setters add to the counters rather than replace them, so daily Allosaurus 2 + 1 = 3.
		Do("GameConstants setDailyAllosaurus 2", "GameConstants setDailyAllosaurus 1", "GameConstants setGameAllosaurus 3", "GameConstants setDailySpino 1", "GameConstants setGameBronto 4");
		Assert.Equal(new[] { 3, 3, 1, 4 }, new[] { GameConstants.getDailyAllosaurus(), GameConstants.getGameAllosaurus(), GameConstants.getDailySpino(), GameConstants.getGameBronto() });
		PlayerPrefs.SetString("DailyTaskAll", "Done");
		// Resetting clears only the daily counters and keeps the game-wide ones. It also marks
		// DailyTaskAll as not done again.
		Do("GameConstants resetDailyPrefs");
		Assert.Equal(new[] { 0, 3, 0, 4 }, new[] { GameConstants.getDailyAllosaurus(), GameConstants.getGameAllosaurus(), GameConstants.getDailySpino(), GameConstants.getGameBronto() });
		Assert.Equal("NotDone", PlayerPrefs.GetString("DailyTaskAll"));
	}

	[Fact]
	public void AKillTaskShowsProgressBecomesClaimableAtItsTargetAndPaysOnce()
	{
		ToMain();
		Do("ButtonClickActions actionOfButton game_tasks");
		var row = Named("DailyTask1").GetComponent<DailyTaskComponent>();
		// Task 1 is to hunt 3 Allosaurus for 300 cash. A Hunt refreshes its row, so 2 kills read
		// 2/3 with the bar at two thirds.
		Assert.Equal(new[] { "Hunt 3 Allosaurus", "Cash 300", "0/3" }, new[] { row.TaskTitle.text, row.rewardText.text, row.taskStatus.text });
		Do("GameConstants setDailyAllosaurus 2", "GameController Hunt");
		Assert.Equal("2/3", row.taskStatus.text);
		Assert.Equal(2f / 3, row.bar.fillAmount);
		// Claiming before the target shows the in-progress popup and the badge stays off. At 3/3
		// the button reads Claim! and the badge turns on.
		Do("DailyTask1 ActionBtn");
		Assert.Equal("Task is in progress!", Popup("TaskNotDone").Title.text);
		Assert.False(Badge);
		Do("GameConstants setDailyAllosaurus 1", "GameController Hunt");
		Assert.Equal("3/3", row.taskStatus.text);
		Assert.Equal("Claim!", row.btn.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.True(Badge);
		// The claim pays 1500 + 300 = 1800, lowers TotalDailyTask from 3 to 2 and clears the
		// badge. A second claim only reports that it was already claimed.
		Do("DailyTask1 ActionBtn", "wait 1");
		Assert.Equal("Congrats! You got 300 Cash Reward!", Popup("TaskDone").Message.text);
		Assert.Equal(1800, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(2, PlayerPrefs.GetInt("TotalDailyTask"));
		Assert.False(Badge);
		Do("DailyTask1 ActionBtn", "wait 1");
		Assert.Equal("Already Claimed", Popup("TaskClaimedDone").Title.text);
		Assert.Equal(1800, PlayerPrefs.GetInt("total_cash"));
	}

	[Fact]
	public void TheTimerTaskCountsDownTheDaysPlayTime()
	{
		ToMain();
		// With a stored Timer of 298, the timer task shows 0:01 left after a restart. Two more
		// seconds mark it Done and claimable with a Claim label, and claiming it pays 200 for a
		// total of 1700.
		PlayerPrefs.SetFloat("Timer", 298);
		Program.Register();
		ToMain();
		var row = Named("DailyTask3").GetComponent<DailyTaskComponent>();
		Assert.Equal("0:01", row.taskStatus.text);
		Assert.Equal("NotDone", PlayerPrefs.GetString("DailyTask3"));
		Do("wait 2");
		Assert.Equal("Done", PlayerPrefs.GetString("DailyTask3"));
		Assert.Equal("Claim", row.btn.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.True(Badge);
		Do("DailyTask3 ActionBtn", "wait 2");
		Assert.Equal(1700, PlayerPrefs.GetInt("total_cash"));
	}

	[Fact]
	public void AClaimedTaskCountsOnceHoweverOftenMainLoads()
	{
		ToMain();
		// Claiming task 3 lowers the remaining count to 2 once, and reloading Main twice does not
		// lower it again. Claiming task 1 then leaves 1, so DailyTaskAll stays not done.
		PlayerPrefs.SetString("DailyTask3", "Done");
		Do("DailyTask3 ActionBtn");
		for (int i = 0; i < 2; i++) { Program.Register(); ToMain(); }
		Assert.Equal(2, PlayerPrefs.GetInt("TotalDailyTask"));
		GameConstants.setDailyAllosaurus(3);
		Do("GameController Hunt", "DailyTask1 ActionBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("TotalDailyTask"));
		Assert.Equal("NotDone", PlayerPrefs.GetString("DailyTaskAll"));
	}

	[Fact]
	public void ANewDayStartsTheTasksOverAndTheSameDayKeepsThem()
	{
		ToMain();
		// On the same day, a claimed task and the daily Trex count (1 of 2) are kept.
		PlayerPrefs.SetString("DailyTask1", "Claimed");
		PlayerPrefs.SetInt("TotalDailyTask", 2);
		GameConstants.setDailyTrex(1);
		Program.Register();
		ToMain();
		Assert.Equal("Claimed", PlayerPrefs.GetString("DailyTask1"));
		Assert.Equal("1/2", Named("DailyTask2").GetComponent<DailyTaskComponent>().taskStatus.text);

		// An older Day resets the tasks to NotDone and the remaining count to 3. It also sets the
		// daily counters and the Timer to 0 and stores today's date.
		PlayerPrefs.SetString("Day", "2000-01-01");
		PlayerPrefs.SetFloat("Timer", 100);
		Program.Register();
		ToMain();
		Assert.Equal("NotDone", PlayerPrefs.GetString("DailyTask1"));
		Assert.Equal(3, PlayerPrefs.GetInt("TotalDailyTask"));
		Assert.Equal(0, GameConstants.getDailyTrex());
		Assert.Equal(0f, PlayerPrefs.GetFloat("Timer"));
		Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), PlayerPrefs.GetString("Day"));
	}

	[Fact]
	public void AchievementsShowProgressPayOnceAndRefreshOnUpdateRecords()
	{
		// With 5000 cash the cash achievement is reached at once. The others read kills 0/10,
		// level 1/5 and gold 100/500.
		PlayerPrefs.SetInt("total_cash", 5000);
		ToMain();
		var kills = Named("Achievement1").GetComponent<GameAchievementComponents>();
		var level = Named("Achievement2").GetComponent<GameAchievementComponents>();
		var cash = Named("Achievement3").GetComponent<GameAchievementComponents>();
		var gold = Named("Achievement4").GetComponent<GameAchievementComponents>();
		Assert.Equal(new[] { "0/10", "1/5", "5000/5000", "100/500" }, new[] { kills.taskStatus.text, level.taskStatus.text, cash.taskStatus.text, gold.taskStatus.text });
		Assert.Equal("Done", PlayerPrefs.GetString("Achievement3"));
		Assert.Equal("NotDone", PlayerPrefs.GetString("Achievement1"));
		// The cash achievement pays 20 gold (100 to 120) only once. Claiming it again, or claiming
		// the unfinished kill achievement, only opens a popup.
		Do("Achievement3 ActionBtn", "wait 3");
		Assert.Equal("Achievement Unlocked!", Popup("AchievementDone").Title.text);
		Assert.Equal(120, PlayerPrefs.GetInt("total_gold"));
		Do("Achievement3 ActionBtn", "wait 3", "Achievement1 ActionBtn");
		Assert.Equal("Already Unlocked", Popup("AchievementClaimedDone").Title.text);
		Assert.Equal("In progress", Popup("AchievementNotDone").Title.text);
		Assert.Equal(120, PlayerPrefs.GetInt("total_gold"));

		// Achievement rows refresh on the UpdateRecords message, so 10 game-wide Allosaurus kills
		// complete the kill achievement.
		Do("GameConstants setGameAllosaurus 10", "GameController BroadcastMessage UpdateRecords");
		Assert.Equal("10/10", kills.taskStatus.text);
		Assert.Equal("Claim!", kills.btn.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.Equal("Done", PlayerPrefs.GetString("Achievement1"));
	}
}
