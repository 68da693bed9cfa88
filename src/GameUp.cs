/*
 * Shows the result panel after a round, using the GameStatus, reward, bonus and score values left
 * in PlayerPrefs. On a win, Start grants XP and score through GameController, and Update fills the
 * XP bar step by step before showing the collect button; on a loss the button appears at once.
 * collectReward or Continue then pays out and clears GamePlayController.isOver. reset broadcasts
 * UpdateRecords, deletes the round's keys, may show a review popup and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUp: MonoBehaviour {
    public GameController GameC;
    public Text LevelRewardCash, LevelRewardGold, BonusRewardCash, XPReward, XPNeededTxt, LvLTxt, ScoreTxt;
    public int cashreward, goldreward, bonus, xp, score;
    string series;
    public Image xpBar;
    public GameObject CollectButtton;
    public ParticleSystem LvLParticles;
    public int xpBoost, targetXp;
    bool isBoost;
    GoogleAnalyticsV4 googleAnalytics;
    MainMenuDeerShowHide DeerModel;

    void OnEnable()
    {
        if (LvLParticles != null)
        {
            LvLParticles.Stop(true);
        }
    }

    void Start () {

        // Creates the review keys on first use so that later reads find them set.
        if (!PlayerPrefs.HasKey("Review"))
        {
            PlayerPrefs.SetString("Review", "NotDone");
        }

        if (!PlayerPrefs.HasKey("ReviewCount"))
        {
            PlayerPrefs.SetInt("ReviewCount", 0);
        }

        GameC = FindObjectOfType<GameController>();
        DeerModel = FindObjectOfType<MainMenuDeerShowHide>();
        if (DeerModel != null)
        {
            DeerModel.HideDeer();
        }

        googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();

        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
        {
            LevelRewardCash.text = (PlayerPrefs.GetInt("CashReward")).ToString();
            LevelRewardGold.text = (PlayerPrefs.GetInt("GoldReward")).ToString();
            BonusRewardCash.text = (PlayerPrefs.GetInt("LevelBonus")).ToString();
            ScoreTxt.text = (PlayerPrefs.GetInt("PlayerGameScore")).ToString();
            
            googleAnalytics.LogEvent(new EventHitBuilder()
                                        .SetEventCategory("Game Completed  " +
                                            PlayerPrefs.GetString("GPSeries") + " Level " +
                                            PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level")).SetEventAction("Completed")
                                        );
            
            // XP and score are granted here when the panel opens, so the bar animation in Update
            // only displays the gain.
            GameC.UpdateXP(PlayerPrefs.GetInt("XpReward"));
            GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));
            isBoost = true;
            // The bar counts up to this XP reward and stops there.
            targetXp = PlayerPrefs.GetInt("XpReward");
            XPNeededTxt.text = (PlayerPrefs.GetInt("XpReward")).ToString() + "/" + GameC.nextTargetXp.ToString();
            CollectButtton.SetActive(false);
        }
        else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
        {
            BonusRewardCash.text = (PlayerPrefs.GetInt("LevelBonus")).ToString();
            ScoreTxt.text = (PlayerPrefs.GetInt("PlayerGameScore")).ToString();
            // On a loss the button appears at once, and no XP is granted or animated.
            CollectButtton.SetActive(true);

            googleAnalytics.LogEvent(new EventHitBuilder()
                                        .SetEventCategory("Game Over  " +
                                            PlayerPrefs.GetString("GPSeries") + " Level " +
                                            PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level")).SetEventAction("Failed")
                                        );
        }

        // One more result screen has been shown; reset uses this count to decide when to ask for a
        // review.
        PlayerPrefs.SetInt("ReviewCount", PlayerPrefs.GetInt("ReviewCount") + 1);
    }

    float timer;

    void Update()
    {
        if (isBoost)
        {
            // timer is never set back, so after the first half second xpBoost rises by one every
            // frame.
            timer += Time.deltaTime;
            if (timer >= 0.5f)
            {
                xpBoost++;
                // The fill is the share of the next level's XP: 30 of 120 gives 0.25.
                xpBar.fillAmount = xpBoost * 1f / GameC.nextTargetXp;
                XPReward.text = "LvL " + GameC.currentLvl;
                XPNeededTxt.text = xpBoost.ToString() + "/" + GameC.nextTargetXp.ToString();
                // The bar fills and the level-up particles play when the bar is full. The
                // animation stops there, so the collect button is shown even when xpBoost has not
                // reached targetXp.
                if (xpBoost >= GameC.nextTargetXp)
                {
                    xpBar.fillAmount = 1;
                    isBoost = false;
                    LvLParticles.Play(true);
                    XPReward.text = "LvL " + GameC.currentLvl;
                    CollectButtton.SetActive(true);
                }

                // Clamps to the reward so the counter never shows more XP than was earned.
                if (xpBoost >= targetXp)
                {
                    xpBoost = targetXp;
                    isBoost = false;
                    CollectButtton.SetActive(true);
                }
            }
        }
    }

    public void collectReward()
    {
        // Pays the level cash plus the bonus, for example 100 + 20 = 120, and then the gold
        // reward.
        GameC.UpdateCash((PlayerPrefs.GetInt("CashReward") + PlayerPrefs.GetInt("LevelBonus")));
       GameC.UpdateGold((PlayerPrefs.GetInt("GoldReward")));
        GamePlayController.isOver = false;
        reset();
    }

    public void Continue()
    {
        // Pays only the bonus cash and adds the score; there is no level cash or gold.
        GameC.UpdateCash(PlayerPrefs.GetInt("LevelBonus"));
        GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));
        GamePlayController.isOver = false;
        reset();
    }

    void reset()
    {
        // The broadcast runs before the keys below are deleted, while they still hold this round's
        // values.
        updateAchAndTasks();

        PlayerPrefs.DeleteKey("CashReward");
        PlayerPrefs.DeleteKey("GoldReward");
        PlayerPrefs.DeleteKey("LevelBonus");
        PlayerPrefs.DeleteKey("GameStatus");
        PlayerPrefs.DeleteKey("XpReward");
        PlayerPrefs.DeleteKey("PlayerGameScore");
        // The popup appears once three or more result screens have been counted while the review
        // is "NotDone"; the counter then starts again from zero.
        if (PlayerPrefs.GetString("Review")=="NotDone" && PlayerPrefs.GetInt("ReviewCount") > 2) 
        {
            GameObject popup = Instantiate(GameC.popup);
            popup.GetComponent<PopUp>().setPopUp("Do you like the game?",
                    "Please take a minute of your time to Review our game on the Google Playstore!", "REVIEW", "review");
            popup.gameObject.transform.SetParent(GameC.gameObject.transform, false);
            PlayerPrefs.SetInt("ReviewCount", 0);
            if (DeerModel != null)
            {
                DeerModel.HideDeer();
            }
        }

        if (DeerModel != null)
        {
            DeerModel.ShowDeer();
        }
        // The panel removes itself 0.2 seconds later.
        Destroy(gameObject, 0.2f);
    }

    void updateAchAndTasks()
    {
        // With RequireReceiver, Unity logs an error when nothing on GameC's object or its children
        // handles UpdateRecords.
        GameC.gameObject.BroadcastMessage("UpdateRecords", SendMessageOptions.RequireReceiver);
    }

}
