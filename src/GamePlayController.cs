/*
 * Runs one hunting round. It reads the level setup saved in PlayerPrefs, spawns creature prefabs
 * at reachable NavMesh points, counts down the round timer, and tracks kills and score until the
 * round ends. Start calls getCountForAnimal, which loads the counts and the kill goal and starts
 * the spawn coroutine; spawn and spawningIt then alternate until all nine counts reach zero. A met
 * goal in getTarget or getTargetKilledShotgun starts OnGameUp, and the timer running out starts
 * OnGameOver. Both set the static isOver flag, write GameStatus and open a loading object for the
 * Main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlayController : MonoBehaviour
{
    public int size;
    public AudioClip click;
    public float walkRadius = 25f;
    /// <summary>
    /// Static, so it keeps its value across scene loads; GameUp's collectReward and Continue set it
    /// back to false, and while it is true Update fades the overlay in and skips the timer.
    /// </summary>
    public static bool isOver = false;
    NavMeshPath path;
    public GameObject pauseMenu;
    public NavMeshAgent agent;
    /// <summary>
    /// getCountForAnimal sets this to the sum of all nine counts, but spawningIt recomputes it from
    /// the counts still to spawn, so it ends at 0 once spawning finishes.
    /// </summary>
    public int total_Animal;
    public string special_target;
    public GameObject _Allosaurus;
    public GameObject _T_rex;
    public GameObject _Compsogn;
    public GameObject _Triceratops;
    public GameObject _Parasaurolophus;
    public GameObject _Carnotaurus;
    public GameObject _Tiranosaurus;
    public GameObject _Spinosaurus;
    public GameObject _Brontosaurus;
    /// <summary>
    /// Counts still to spawn per kind; getCountForAnimal loads them from the GP_ keys and
    /// spawningIt takes one off each time it spawns that kind.
    /// </summary>
    public int Allosaurus;
    public int T_rex;
    public int Compsogn;
    public int Triceratops;
    public int Parasaurolophus;
    public int Carnotaurus;
    public int Tiranosaurus;
    public int Spinosaurus;
    public int Brontosaurus;
    /// <summary>
    /// Seconds left in the round, loaded from GPTime and reduced every unpaused frame in Update.
    /// </summary>
    public float time;
    public GoogleAnalyticsV4 googleAnalytics;
    public AudioSource Musics;
    public GameObject PopObj;
    private bool isGameStarted;
    public Text GameTimerTxt;
    /// <summary>
    /// Kills needed to win: every animal in the Rifle series, or only the special kind in the
    /// Sniper series.
    /// </summary>
    public int total_target;
    private bool isLoading;
    public GameObject LoadingObj;
    public GameObject ControllerObj;
    public Text hitText;
    public Text targetText;
    public Text scoreTxt;
    public Image blacky;
    /// <summary>
    /// Holds "replay" or "main" from pauseButtonsAction, or "gameover" or "gameup" from
    /// showLoadingBar; the paused path of showLoadingBar branches on it.
    /// </summary>
    private string action;
    public Text attackTXT;
    /// <summary>
    /// getTarget and getTargetKilledShotgun each count into their own field, and each compares only
    /// its own count with total_target.
    /// </summary>
    private int targetKilled;
    private bool isTimeUp;
    public Text progressTxt;
    private int targetKilledShotgun;
    private int myScore;
    public GameObject CanvasObj;
    public bool isPause;

    private void Awake()
    {
        // Music plays only when the stored value is exactly "True"; any other value stops it.
        if (PlayerPrefs.GetString("Musics").Equals("True"))
        {
            Musics.Play();
        }
        else
        {
            Musics.Stop();
        }

        // Fades the black overlay out over 0.2 seconds, ignoring timeScale, and stops it from
        // catching clicks; Update fades it back in when the round ends.
        blacky.CrossFadeAlpha(0, 0.2f, true);
        blacky.raycastTarget = false;

        // Only on the first run is the Hint key missing. The key is then written, so the
        // sensitivity popup appears once, and the round starts paused.
        if (!PlayerPrefs.HasKey("Hint"))
        {
            PlayerPrefs.SetString("Hint", "NotDone");

            GameObject pop = Instantiate(PopObj);
            pop.name = "Hint";
            pop.GetComponent<PopUp>().setPopUp("Sensitivity Option", "*You can change the Aiming Sensitivity in Pause Menu", "OK", "sens");
            pop.gameObject.transform.SetParent(CanvasObj.gameObject.transform, false);
            // While isPause is true, Update returns at once, so the timer does not run until
            // setPauseStatus(false) is called.
            isPause = true;
        }
        else
        {
            isPause = false;
        }

        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;
    }

    public void Start()
    {
        googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
        if (googleAnalytics != null)
        {
            googleAnalytics.LogScreen("Game Play Screen");
            // With GPSeries "Rifle" and that series' _Level key at 3, the category reads "Game
            // Play  Rifle Level 3".
            googleAnalytics.LogEvent(new EventHitBuilder()
                                        .SetEventCategory("Game Play  " +
                                            PlayerPrefs.GetString("GPSeries") + " Level " +
                                            PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level")).SetEventAction("Playing")
                                        );
        }
        getCountForAnimal();

        print("==========================================");
        print("Season " + PlayerPrefs.GetString("GPSeason"));
        print("Series " + PlayerPrefs.GetString("GPSeries"));
        print("Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level"));
        print("Level Completed " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp"));
        print("Allosaurus " + PlayerPrefs.GetInt("GP_allo"));
        print("T_rex " + PlayerPrefs.GetInt("GP_trex"));
        print("Compsogn " + PlayerPrefs.GetInt("GP_comp"));
        print("Triceratops " + PlayerPrefs.GetInt("GP_tritop"));
        print("Parasaurolophus " + PlayerPrefs.GetInt("GP_para"));
        print("Carnotaurus " + PlayerPrefs.GetInt("GP_carno"));
        print("Tiranosaurus " + PlayerPrefs.GetInt("GP_tirano"));
        print("Spinosaurus " + PlayerPrefs.GetInt("GP_spino"));
        print("Brontosaurus " + PlayerPrefs.GetInt("GP_bronto"));
        print("==========================================");

        // Clears the bonus so that addBonus adds up from zero for this round only.
        PlayerPrefs.SetInt("LevelBonus", 0);

        // Update lowers timeScale after a round ends, so normal speed is set again here.
        Time.timeScale = 1.0f;
        // Hides the banner after 5 seconds and then again every 3 seconds for as long as this
        // object is alive.
        InvokeRepeating("HideBanner", 5.0f, 3.0f);
    }

    void HideBanner()
    {
        AllAds.Instance.hideBanner();
    }

    void Update()
    {
        if (isPause)
        {
            return;
        }

        // After the round ends, each frame takes its scaled frame time off timeScale. When
        // timeScale falls to 0.2 or below it snaps back to 1.0, so the slowdown repeats while the
        // overlay turns opaque and blocks clicks.
        if (isOver == true)
        {
            blacky.CrossFadeAlpha(1, 0.5f, true);
            blacky.raycastTarget = true;
            Time.timeScale -= Time.deltaTime;
            if (Time.timeScale <= 0.2f)
            {
                Time.timeScale = 1.0f;
            }
        }
        if (isGameStarted && !isOver)
        {
            time -= Time.deltaTime;
            // With time at 125.7, inMinutes is 2 and inSec is floor(125.7 - 120) = 5, so the label
            // shows "2:05".
            int inMinutes = Mathf.FloorToInt(time / 60);
            int inSec = Mathf.FloorToInt(time - inMinutes * 60);
            GameTimerTxt.text = string.Format("{0:0}:{1:00}", inMinutes, inSec);

            // Below 1 second the label already shows 0:00, so the round ends here. Clearing
            // isGameStarted means OnGameOver is started only once.
            if (time < 1)
            {
                time = 0;
                isGameStarted = false;

                StartCoroutine(OnGameOver());
            }
        }
    }

    public void getCountForAnimal()
    {
        // The timer and isGameStarted are set here, so Update begins counting down only after
        // Start has called this method.
        time = PlayerPrefs.GetFloat("GPTime");
        isGameStarted = true;
        total_Animal = PlayerPrefs.GetInt("GP_allo")
            + PlayerPrefs.GetInt("GP_trex")
            + PlayerPrefs.GetInt("GP_comp")
            + PlayerPrefs.GetInt("GP_tritop")
            + PlayerPrefs.GetInt("GP_para")
            + PlayerPrefs.GetInt("GP_carno")
            + PlayerPrefs.GetInt("GP_tirano")
            + PlayerPrefs.GetInt("GP_spino")
            + PlayerPrefs.GetInt("GP_bronto");

        Allosaurus = PlayerPrefs.GetInt("GP_allo");
        T_rex = PlayerPrefs.GetInt("GP_trex");
        Compsogn = PlayerPrefs.GetInt("GP_comp");
        Triceratops = PlayerPrefs.GetInt("GP_tritop");
        Parasaurolophus = PlayerPrefs.GetInt("GP_para");
        Carnotaurus = PlayerPrefs.GetInt("GP_carno");
        Tiranosaurus = PlayerPrefs.GetInt("GP_tirano");
        Spinosaurus = PlayerPrefs.GetInt("GP_spino");
        Brontosaurus = PlayerPrefs.GetInt("GP_bronto");
        special_target = PlayerPrefs.GetString("SpecialAnimal");

        // In the Rifle series every animal counts toward the goal, so total_target equals the full
        // spawn total.
        if (PlayerPrefs.GetString("GPSeries").Equals("Rifle"))
        {
            targetText.text = total_Animal.ToString();
            progressTxt.text = "Animal(s) Remaining";
            total_target = total_Animal;
        }
        else if (PlayerPrefs.GetString("GPSeries").Equals("Sniper"))
        {
            if (special_target == "Allosaurus")
            {
                targetText.text = (PlayerPrefs.GetInt("GP_allo") - targetKilled).ToString();
                progressTxt.text = "Allosaurus(s) Remaining";
                total_target = PlayerPrefs.GetInt("GP_allo");
            }

            else if (special_target == "T_rex")
            {
                targetText.text = (PlayerPrefs.GetInt("GP_trex") - targetKilled).ToString();
                progressTxt.text = "T-Rex(s) Remaining";
                total_target = PlayerPrefs.GetInt("GP_trex");
            }

            else if (special_target == "Compsogn")
            {
                targetText.text = (PlayerPrefs.GetInt("GP_comp") - targetKilled).ToString();
                progressTxt.text = "Compsognathus(s) Remaining";
                total_target = PlayerPrefs.GetInt("GP_comp");
            }

            else if (special_target == "Triceratops")
            {
                targetText.text = (PlayerPrefs.GetInt("GP_tritop") - targetKilled).ToString();
                progressTxt.text = "Triceratops(s) Remaining";
                total_target = PlayerPrefs.GetInt("GP_tritop");
            }

            else if (special_target == "Parasaurolophus")
            {
                targetText.text = (PlayerPrefs.GetInt("GP_para") - targetKilled).ToString();
                progressTxt.text = "Parasaurolophus(s) Remaining";
                total_target = PlayerPrefs.GetInt("GP_para");
            }

            else if (special_target == "Tirano")
            {
                targetText.text = (PlayerPrefs.GetInt("GP_tirano") - targetKilled).ToString();
                progressTxt.text = "Tiranosaurus(s) Remaining";
                total_target = PlayerPrefs.GetInt("GP_tirano");
            }

            else if (special_target == "Spino")
            {
                targetText.text = (PlayerPrefs.GetInt("GP_spino") - targetKilled).ToString();
                progressTxt.text = "Spinosaurus(s) Remaining";
                total_target = PlayerPrefs.GetInt("GP_spino");
            }
            else if (special_target == "Bronto")
            {
                targetText.text = (PlayerPrefs.GetInt("GP_bronto") - targetKilled).ToString();
                progressTxt.text = "Brontosaurus(s) Remaining";
                total_target = PlayerPrefs.GetInt("GP_bronto");
            }

            else if (special_target == "Carnot")
            {
                targetText.text = (PlayerPrefs.GetInt("GP_carno") - targetKilled).ToString();
                progressTxt.text = "Carnotaurus(s) Remaining";
                total_target = PlayerPrefs.GetInt("GP_carno");
            }
        }

        agent.SetDestination(gameObject.transform.position);

        // Starts the spawn loop once the per-kind counts are loaded, because spawningIt stops when
        // they add up to zero.
        StartCoroutine(spawn());
    }

    IEnumerator spawn()
    {
        // This wait makes every call return at its first step. A retry started below therefore
        // runs as a new coroutine instead of nesting inside the current one.
        yield return new WaitForSeconds(0);

        // Picks a random point inside a sphere of radius walkRadius around this object; with the
        // default of 25 it lies within 25 units in any direction.
        Vector3 randomDirection = Random.insideUnitSphere * walkRadius;

        randomDirection += transform.position;

        path = new NavMeshPath();

        NavMeshHit hit;
        // Snaps the point to the nearest NavMesh position within walkRadius; if none is found, the
        // whole pick is tried again.
        if (NavMesh.SamplePosition(randomDirection, out hit, walkRadius, NavMesh.AllAreas))
        {
            // The path runs from this object's position, so a spawn point counts only if it can be
            // reached from here across the NavMesh.
            NavMesh.CalculatePath(transform.position, hit.position, NavMesh.AllAreas, path);
            if (path != null)
            {
                // Only a complete path spawns here; a partial or invalid one tries another point.
                if (path.status == NavMeshPathStatus.PathComplete)
                {
                    spawningIt(hit.position);
                }
                else
                {
                    StartCoroutine(spawn());
                }
            }
        }
        else
        {
            StartCoroutine(spawn());
        }
    }

    void spawningIt(Vector3 point)
    {
        // Spawns one creature per call in a fixed order: all Allosaurus first, then Compsogn,
        // Carnotaurus, Spinosaurus, Triceratops, Tiranosaurus, Parasaurolophus, Brontosaurus and
        // finally T_rex. With Allosaurus 2 and Compsogn 1, three calls spawn two Allosaurus and
        // then one Compsogn.
        if (Allosaurus > 0)
        {
            Allosaurus--;
            // The integer Random.Range gives a whole-degree yaw from -360 to 359, so each creature
            // faces a random direction.
            Instantiate(_Allosaurus, point, Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (Compsogn > 0)
        {
            Compsogn--;
            Instantiate(_Compsogn, point, Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (Carnotaurus > 0)
        {
            Carnotaurus--;
            Instantiate(_Carnotaurus, point, Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (Spinosaurus > 0)
        {
            Spinosaurus--;
            Instantiate(_Spinosaurus, point, Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (Triceratops > 0)
        {
            Triceratops--;
            Instantiate(_Triceratops, point, Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (Tiranosaurus > 0)
        {
            Tiranosaurus--;
            Instantiate(_Tiranosaurus, point, Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (Parasaurolophus > 0)
        {
            Parasaurolophus--;
            Instantiate(_Parasaurolophus, point, Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (Brontosaurus > 0)
        {
            Brontosaurus--;
            Instantiate(_Brontosaurus, point, Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }
        else if (T_rex > 0)
        {
            T_rex--;
            Instantiate(_T_rex, point, Quaternion.Euler(0, Random.Range(-360, 360), 0));
        }

        // Recounts what is left; the spawn loop ends when this reaches zero and otherwise asks
        // spawn for another point.
        total_Animal = Allosaurus + Triceratops + Tiranosaurus + Spinosaurus + Parasaurolophus + Brontosaurus + T_rex + Carnotaurus + Compsogn;

        if (total_Animal <= 0)
        {
            return;
        }
        else
        {
            StartCoroutine(spawn());
        }
    }

    public IEnumerator OnGameOver()
    {
        // GameUp reads GameStatus to choose its loss layout.
        PlayerPrefs.SetString("GameStatus", "GameOver");
        isOver = true;
        ControllerObj.SetActive(false);
        // This wait uses scaled time, and Update is lowering timeScale at this point, so it lasts
        // longer than one real second.
        yield return new WaitForSeconds(1.0f);

        AllAds.Instance.HZVideoAdsShow();

        showLoadingBar("gameover");
    }

    public void addBonus(int value)
    {
        // Adds to a running total in PlayerPrefs that Start cleared. The result screen shows it as
        // bonus cash and deletes it in reset.
        PlayerPrefs.SetInt("LevelBonus", PlayerPrefs.GetInt("LevelBonus") + value);
    }

    public void getHitPoint(string name)
    {
        hitText.text = name + " Shot";

        hitText.CrossFadeAlpha(1, 0.2f, true);
        // Each hit starts its own fade-out, which runs 2 scaled seconds after that hit.
        StartCoroutine(delayed());
    }

    IEnumerator delayed()
    {
        yield return new WaitForSeconds(2);
        hitText.CrossFadeAlpha(0, 0.2f, true);
    }

    public void getTarget(int count)
    {
        // The label shows the kills still needed. With total_target 5 and three kills so far it
        // shows "2", and it can go negative if more are reported.
        targetKilled = targetKilled + count;
        targetText.text = (total_target - targetKilled).ToString();

        if (targetKilled >= total_target)
        {
            if (!isTimeUp)
            {
                StartCoroutine(OnGameUp());
            }
        }
    }

    public void getTargetKilledShotgun(int kills)
    {
        // Shotgun kills use a separate counter, so kills reported through getTarget do not count
        // toward this goal.
        targetKilledShotgun = targetKilledShotgun + kills;
        targetText.text = (total_target - targetKilledShotgun).ToString();

        if (targetKilledShotgun >= total_target)
        {
            if (!isTimeUp)
            {
                StartCoroutine(OnGameUp());
            }
        }
    }

    public void getScore(int score)
    {
        myScore = myScore + score;
        scoreTxt.text = myScore.ToString();
        // Stored after every change so the result screen can read the final score after the scene
        // changes.
        PlayerPrefs.SetInt("PlayerGameScore", myScore);
    }

    IEnumerator OnGameUp()
    {
        isOver = true;
        ControllerObj.SetActive(false);

        PlayerPrefs.SetString("GameStatus", "GameUp");
        isGameStarted = false;
        // The level counter goes up only when LevelComp is exactly one more than Level. For
        // example, Level 3 and LevelComp 4 make LevelComp 5, while replaying an earlier level with
        // LevelComp 6 changes nothing.
        if (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") == 1)
        {
            PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp"))+1);
        }

        yield return new WaitForSeconds(1.0f);

        AllAds.Instance.ShowUnityAds();

        showLoadingBar("gameup");
    }

    public void showLoadingBar(string gameStatus)
    {
        // The paused path depends on action already being set by pauseButtonsAction. "replay"
        // reloads the scene now loaded and "main" goes to Main.
        if (gameStatus.Equals("paused"))
        {
            GameObject loading = Instantiate(LoadingObj);
            loading.name = "Loading...";
            if (action.Equals("replay"))
            {
                // Timer adds up the time spent in gameplay scenes, adding this scene's time
                // whenever it is left.
                PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
                loading.GetComponent<Loading>().levelName(Application.loadedLevelName);
            }
            else if (action.Equals("main"))
            {
                PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
                loading.GetComponent<Loading>().levelName("Main");
                PlayerPrefs.SetString("GameStatus", "NONE");
            }
            loading.gameObject.transform.SetParent(CanvasObj.transform, false);
        }
        else if (gameStatus.Equals("gameover") || gameStatus.Equals("gameup"))
        {
            // A win or a loss both load Main; any status other than the three handled here does
            // nothing.
            this.action = gameStatus;
            GameObject loading = Instantiate(LoadingObj);
            loading.name = "Loading...";
            PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
            loading.GetComponent<Loading>().levelName("Main");
            loading.gameObject.transform.SetParent(CanvasObj.transform, false);
        }
    }

    public void pauseButtonsAction(string type)
    {
        // The click plays only when Sounds is exactly "True".
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(click);
        }
        if (type.Equals("replay"))
        {
            this.action = type;
            // The interstitial ad is requested before the loading object is created, for both
            // replay and main.
            AllAds.Instance.ShowInterstitialAd();
            showLoadingBar("paused");
        }
        else if (type.Equals("main"))
        {
            this.action = type;
            AllAds.Instance.ShowInterstitialAd();
            showLoadingBar("paused");
        }
    }

    public void setPauseStatus(bool status)
    {
        this.isPause = status;
    }

    public bool getPauseStatus()
    {
        return this.isPause;
    }

    public void Hud(string name)
    {
        // Only "pause" is handled. Setting isPause stops Update's timer, and a pause menu object
        // is added under the canvas.
        if (name.Equals("pause")) 
        {
            if (PlayerPrefs.GetString("Sounds").Equals("True")) 
            {
				GetComponent<AudioSource>().PlayOneShot(click);
			}
            isPause = true;
            GameObject pauseObj = Instantiate(pauseMenu);
            pauseObj.transform.SetParent(CanvasObj.transform, false);
            pauseObj.name = "PauseMenu";

            FindObjectOfType<AllAds>().ShowUnityAds();
        }
    }
}
