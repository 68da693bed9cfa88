/*
 * Drives the level-selection screen: it shows one level of the chosen season and series from
 * GameDataReader's tables and starts that level. The current season and series live in PlayerPrefs
 * under GPSeason and GPSeries. For each pair, two keys built as season + series + suffix hold the
 * shown level (_Level) and the unlock bound (_LevelComp); levels numbered below the bound are
 * unlocked. Start seeds these keys and draws the saved level. The navigation and season buttons
 * move the level and call DrawUI, which fills the texts and the fields that PlayGame writes to
 * PlayerPrefs before loading gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameDataReader GameData;

    [Space(10)]
    [Header("\t LEVEL SELECTION")]
    public Text SEASON;
    public Text SERIES;
    public Text LEVEL;
    public Text OBJECTIVE;
    public Text WEATHER;
    public Text LEVEL_TIME;
    public Text GOLD;
    public Text CASH;
    public Text XP;
    public Text GUN;
    public Text ALLOSAURUS;
    public Text T_REX;
    public Text COMPSOGN;
    public Text TRICERATOPS;
    public Text PARASAUROLOPHUS;
    public Text TIRANO;
    public Text SPINO;
    public Text CARNOT;
    public Text BRONTO;

    public Text ATTITUDE;
    public Text SPECIAL_ANIMAL;

    public Text LEVEL_STATUS;
    public Image STATUS_BAR;

    [Space(20)]
    public Image SEASON_IMG;
    public Image SERIES_IMG;
    public Image OBJECTIVE_IMG;
    public Image LEVEL_STATUS_IMG;
    public Image GUN_IMG;
    public Image WEATHER_IMG;
    public Image DINO_IMG;

    [Space(20)]
    public Sprite Sunny;
    public Sprite Cloudy;
    public Sprite[] GunSprites;

    public Sprite[] DinoRenders;

    public Sprite Locked;
    public Sprite Unlocked;
    public Sprite equip;
    public Sprite equiped;


    /// <summary>
    /// Level number currently shown; Start replaces it with the saved _Level value.
    /// </summary>
    int level = 1;

    public int TotalAnimals;
    /// <summary>
    /// Per-level dinosaur counts copied by DrawUI; PlayGame writes them to the GP_ keys for the
    /// gameplay scene.
    /// </summary>
    public int _ALLOSAURUS;
    public int _T_REX;
    public int _COMPSOGN;
    public int _TRICERATOPS;
    public int _PARASAUROLOPHUS;

    public int _TIRANO;
    public int _SPINO;
    public int _CARNOT;
    public int _BRONTO;

    /// <summary>
    /// Attitude and special target of the shown level, also set by DrawUI.
    /// </summary>
    public string _ATTITUDE;
    public string _SPECIAL_ANIMAL;

    /// <summary>
    /// Raw level time in seconds from the data, passed on as GPTime.
    /// </summary>
    public float GameTime;
    public string CurrentSeries;
    /// <summary>
    /// Gun named by the shown level; PlayGame's popups and EquipAction pass it on.
    /// </summary>
    public string recommendedGun;
    public string CurrentSeason;
    [Space(20)]

    public GameObject EquipButton;
    public AudioClip click;
    public GameController GC;
    /// <summary>
    /// Found as a scene object in Start, so this GunStore is a Unity component type, not the nested
    /// GameDataReader.GunStore data class.
    /// </summary>
    public GunStore GS;
    public GameObject LoadingObj;
    public GameObject _allDino;
    public GameObject _specificDino;

    UIEffects Effects;
    void Start()
    {
        GC = FindObjectOfType<GameController>();
        GS = FindObjectOfType<GunStore>();
        Effects = FindObjectOfType<UIEffects>();
        //Checks the player prefs
        if (!PlayerPrefs.HasKey("SpringSniper_LevelComp"))
            PlayerPrefs.SetInt("SpringSniper_LevelComp", 2);

        // A _LevelComp of 2, seeded here and above, unlocks only level 1, because DrawUI unlocks
        // levels numbered below this value. Keys that are already saved keep their progress.
        if (!PlayerPrefs.HasKey("SpringRifle_LevelComp"))
            PlayerPrefs.SetInt("SpringRifle_LevelComp", 2);
        if (!PlayerPrefs.HasKey("SnowRifle_LevelComp"))
            PlayerPrefs.SetInt("SnowRifle_LevelComp", 2);
        if (!PlayerPrefs.HasKey("SnowSniper_LevelComp"))
            PlayerPrefs.SetInt("SnowSniper_LevelComp", 2);
        if (!PlayerPrefs.HasKey("AutumnRifle_LevelComp"))
            PlayerPrefs.SetInt("AutumnRifle_LevelComp", 2);
        if (!PlayerPrefs.HasKey("AutumnSniper_LevelComp"))
            PlayerPrefs.SetInt("AutumnSniper_LevelComp", 2);

        // Each season and series pair starts on level 1.
        if (!PlayerPrefs.HasKey("SpringSniper_Level"))
            PlayerPrefs.SetInt("SpringSniper_Level", 1);
        if (!PlayerPrefs.HasKey("SnowSniper_Level"))
            PlayerPrefs.SetInt("SnowSniper_Level", 1);
        if (!PlayerPrefs.HasKey("AutumnSniper_Level"))
            PlayerPrefs.SetInt("AutumnSniper_Level", 1);

        if (!PlayerPrefs.HasKey("SpringRifle_Level"))
            PlayerPrefs.SetInt("SpringRifle_Level", 1);
        if (!PlayerPrefs.HasKey("SnowRifle_Level"))
            PlayerPrefs.SetInt("SnowRifle_Level",1);
        if (!PlayerPrefs.HasKey("AutumnRifle_Level"))
            PlayerPrefs.SetInt("AutumnRifle_Level", 1);

        // Kept until PlayGame overwrites it with the shown level's special target.
        if (!PlayerPrefs.HasKey("SpecialAnimal"))
            PlayerPrefs.SetString("SpecialAnimal", "Nothing");

        print("*************************************************************");
        print("Season : " + PlayerPrefs.GetString("GPSeason"));
        print("Series : " + PlayerPrefs.GetString("GPSeries"));
        // On a first run GPSeason and GPSeries are unset and read as empty strings, so the key is
        // just _Level, which reads 0.
        print("Level : " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level"));
        print("*************************************************************");
        // The menu opens on the level last shown, which is the level last played, so a results
        // screen shows and pays that level's rewards.
        level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level");
        // Assigned before DrawUI, which reads its tables. Those tables are filled in the reader's
        // Awake, which has run by now.
        GameData = FindObjectOfType<GameDataReader>();
        // With the empty names of a first run no season matches, so DrawUI changes nothing.
        DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);

    }

    public void nextLevel()
    {
        // Steps forward through unlocked levels only and wraps to 1 at the bound: with _LevelComp
        // 4, levels go 1, 2, 3, then back to 1. The new level is saved so Start reopens on it.
        level++;
        if (level >= PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp"))
        {
            level = 1;
        }
        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
        DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
    }

    public void prevLevel()
    {
        level--;
        // Going below 1 wraps to the highest unlocked level, _LevelComp - 1. With the seeded bound
        // of 2 that is level 1 again.
        if (level < 1)
        {
            level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - 1;
        }
        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
        DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
    }

    /// <summary>
    /// Switches to a series within the stored season and shows its highest unlocked level,
    /// _LevelComp - 1. GPSeries is stored first because the key built below reads it back. For a
    /// pair with no saved bound GetInt returns 0, giving level -1, which matches no level in
    /// DrawUI.
    /// </summary>
    public void Draw(string series)
    {
        PlayerPrefs.SetString("GPSeries", series);
        level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - 1;
        print("Season : " + PlayerPrefs.GetString("GPSeason"));
        print("Series : " + PlayerPrefs.GetString("GPSeries"));
        print("Level : " + level);
        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
        DrawUI(PlayerPrefs.GetString("GPSeason"), series, level);
    }

    /// <summary>
    /// A season button: stores the season and opens level selection on the chosen series, or on a
    /// first run on the first series of the data.
    /// </summary>
    public void SelectSeason(string season)
    {
        PlayerPrefs.SetString("GPSeason", season);
        string series = PlayerPrefs.GetString("GPSeries");
        if (series == "")
            series = GameData.AllSeason[0].getSeriesWithID(0).Name;
        GC.OpenMenu("LevelSelection");
        Draw(series);
    }

    public void PlayGame()
    {
        // The click plays only when the Sounds setting holds the exact string True.
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            this.GetComponent<AudioSource>().PlayOneShot(click);
        }

        // The lock state is read back from the label DrawUI set, so this check relies on DrawUI
        // having run for the shown level.
        if (LEVEL_STATUS.text.Equals("Locked"))
            return;


        // The checks run in order, and each failure shows one popup and returns. They test that
        // the series gun is Unlocked (a key such as Sniper_Gun), then that energy is above 0, then
        // that the series has a current gun.
        if (!PlayerPrefs.GetString(PlayerPrefs.GetString("GPSeries") + "_Gun").Equals("Unlocked"))
        {
            GC = FindObjectOfType < GameController >();
            GameObject Popup = Instantiate(GC.popup);
            Popup.GetComponent<PopUp>().setPopUp("Empty Inventory", "Check your Gun Inventory", "GUN STORE", recommendedGun);

            // Passing false keeps the popup's local layout instead of its world position when it
            // is reparented under the controller.
            Popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
            return;
        }
        else if (PlayerPrefs.GetInt("curr_energy") <= 0)
        {
            GC = FindObjectOfType<GameController>();
            GameObject Popup = Instantiate(GC.popup);
            Popup.GetComponent<PopUp>().setPopUp("Low Energy", "Do you want to Fill energy? or wait for 15 minutes!", "PURCHASE", "energyLowForPlay");

            Popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
            return;
        }

        else if (PlayerPrefs.GetString("GPSeries").Equals("Sniper"))
        {
            // A Sniper series that has a gun set skips the rifle test below, because that branch
            // is reached only for other series.
            if (PlayerPrefs.GetString("Sniper_CurrentGunName") == "NAN")
            {
                GC = FindObjectOfType<GameController>();
                GameObject Popup = Instantiate(GC.popup);
                Popup.GetComponent<PopUp>().setPopUp("Empty Inventory", "Check your Gun Inventory", "GUN STORE", recommendedGun);

                Popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
                return;
            }
        }
        else if (PlayerPrefs.GetString("Rifle_CurrentGunName") == "NAN")
        {
            GC = FindObjectOfType<GameController>();
            GameObject Popup = Instantiate(GC.popup);
            Popup.GetComponent<PopUp>().setPopUp("Empty Inventory", "Check your Gun Inventory", "GUN STORE", recommendedGun);

            Popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
            return;
        }

        GC.UpdateEnergy(1);

        // These are the values DrawUI last copied, so they describe the level currently shown.
        PlayerPrefs.SetInt("GP_allo", _ALLOSAURUS);
        PlayerPrefs.SetInt("GP_trex", _T_REX);
        PlayerPrefs.SetInt("GP_comp", _COMPSOGN);
        PlayerPrefs.SetInt("GP_tritop", _TRICERATOPS);
        PlayerPrefs.SetInt("GP_para", _PARASAUROLOPHUS);
        PlayerPrefs.SetInt("GP_carno", _CARNOT);
        PlayerPrefs.SetInt("GP_tirano", _TIRANO);
        PlayerPrefs.SetInt("GP_spino", _SPINO);
        PlayerPrefs.SetInt("GP_bronto", _BRONTO);
        PlayerPrefs.SetString("SpecialAnimal", _SPECIAL_ANIMAL);
        PlayerPrefs.SetFloat("GPTime", GameTime);

        AllAds.Instance.hideBanner();
        Effects.Show("energy");
        GameObject Loader = Instantiate(LoadingObj);
        // The loader gets the GamePlay scene name and is parented under the controller like the
        // popups.
        Loader.GetComponent<Loading>().levelName("GamePlay");

        Loader.gameObject.transform.SetParent(GC.gameObject.transform, false);
        // Adds the time spent in this scene to a running total kept in the Timer key.
        PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
    }

    public void EquipAction()
    {
        GC.OpenMenu("GunStore");
        // CurrentSeries and recommendedGun come from the last DrawUI call.
        GS.getDataForGun(CurrentSeries, recommendedGun);
    }

    /// <summary>
    /// Finds season and series by exact, case-sensitive name and the level by levelNo, not by list
    /// position. If nothing matches, no text or field changes. If several levels share a number,
    /// each is applied in turn and the last one wins.
    /// </summary>
    public void DrawUI(string seasonName, string seriesName, int levelNumber)
    {
        for (int i = 0; i < GameData.AllSeason.Count; i++)
        {
            if (GameData.AllSeason[i].Name.Equals(seasonName))
            {
                for (int j = 0; j < GameData.AllSeason[i].listOfSeries.Count; j++)
                {
                    if (GameData.AllSeason[i].listOfSeries[j].Name.Equals(seriesName))
                    {
                        for (int k = 0; k < GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count; k++)
                        {
                            if (GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo == levelNumber)
                            {

                                // Shows the level number against the series' level count, e.g.
                                // level 3 of 10 reads 3/10.
                                LEVEL.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo.ToString() + "/" + GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count.ToString();
                                OBJECTIVE.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Objective;
                                // Any weather other than exactly Sunny, including a missing tag,
                                // shows the cloudy sprite.
                                if (GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Weather == "Sunny")
                                {
                                    WEATHER_IMG.sprite = Sunny;
                                }
                                else
                                {
                                    WEATHER_IMG.sprite = Cloudy;
                                }

                                int min = Mathf.FloorToInt(GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime / 60f); // find minutes
                                // Seconds are what is left after whole minutes: a time of 125.7
                                // gives min 2 and sec floor(5.7) = 5, shown as 2:05.
                                int sec = Mathf.FloorToInt(GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime - min * 60);
                                LEVEL_TIME.text = string.Format("{0:0}:{1:00}", min, sec);
                                GameTime = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime;
                                GOLD.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].GoldReward.ToString();
                                CASH.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].CashReward.ToString();
                                XP.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp.ToString();

                                PlayerPrefs.SetInt("CashReward", GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].CashReward);
                                PlayerPrefs.SetInt("GoldReward", GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].GoldReward);
                                PlayerPrefs.SetInt("XpReward", GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp);

                                GUN.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun;

                                recommendedGun = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun;
                                // Picks the gun sprite whose name equals the level's gun text
                                // exactly. With no match GUN_IMG keeps its previous sprite.
                                foreach (Sprite sprt in GunSprites)
                                {
                                    if (sprt.name == GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun)
                                    {
                                        GUN_IMG.sprite = sprt;
                                        recommendedGun = sprt.name;
                                    }
                                }

                                SEASON.text = seasonName;
                                SERIES.text = seriesName;
                                CurrentSeason = seasonName;
                                CurrentSeries = seriesName;
                                _ATTITUDE = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Attitude;
                                _SPECIAL_ANIMAL = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Special_target;
                                _ALLOSAURUS = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Allosaurus;
                                _T_REX = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].T_rex;
                                _COMPSOGN = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Compsogn;
                                _TRICERATOPS = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Triceratops;
                                _PARASAUROLOPHUS = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Parasaurolophus;
                                _TIRANO = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Tirano;
                                _SPINO = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Spino;
                                _CARNOT = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Carnot;
                                _BRONTO = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Bronto;

                                // A level is unlocked when its number is below the pair's
                                // _LevelComp, e.g. with a bound of 4 levels 1 to 3 are open. The
                                // bar fill is levelNo / count, cast to float so 3 of 10 gives 0.3
                                // rather than integer 0. Locked levels leave the bar as it was.
                                if (levelNumber < PlayerPrefs.GetInt(seasonName + seriesName + "_LevelComp"))
                                {
                                    LEVEL_STATUS.text = " ";
                                    STATUS_BAR.fillAmount = ((float)GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo / GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count);
                                }
                                else
                                {
                                    LEVEL_STATUS.text = "Locked";
                                    LEVEL_STATUS.color = Color.red;
                                }
                                //Toggle the Specific Dino holders
                                if (seriesName.Equals("Rifle"))
                                {
                                    _allDino.SetActive(true);
                                    _specificDino.SetActive(false);
                                }
                                else
                                {
                                    // Any series other than Rifle shows a single dinosaur: the
                                    // render named like the level's special target. If no render
                                    // matches, the previous sprite stays.
                                    _specificDino.SetActive(true);
                                    _allDino.SetActive(false);
                                    foreach (Sprite sprt in DinoRenders)
                                    {
                                        if (sprt.name.Equals(_SPECIAL_ANIMAL))
                                        {
                                            DINO_IMG.sprite = sprt;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }
    }
}
