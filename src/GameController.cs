/*
 * Drives the menu scene: it seeds default save values, shows header counters for level, XP,
 * energy, cash, gold and score, switches menu and task panels, and raises popups. Persistent
 * values live in PlayerPrefs, and setHeaderUI adds to one of them and redraws its header element;
 * UpdateXP, UpdateEnergy, the buy methods and the cash and gold animations go through it. XP
 * thresholds come from an XML resource that readingXmlData parses into xpNeeded, which has to be
 * loaded before any XP redraw. Cash and gold gains count up over several frames in Update and are
 * saved only once the displayed count reaches its target.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public Text callback;
	public GameObject popup;

	[Header("	UI Level & XP ")]
	[Space(10)]
	public Text lvlTxt; public int currentLvl; public Text xpText; public int currentXp; public int nextTargetXp; public Image xpBar;

	[Space(10)]
	[Header("	UI Energy ")]
	public int currentEnergy; public int TotalEnergy; public Image energyBar;

	[Header("	UI Assets ")]
	[Space(10)]
	public Text goldTxt; public Text cashTxt; public Text scoreTxt; public Text backBtnTxt; 

	[Header("	UI Menues ")]
	[Space(10)]
	public GameObject GameUp; public GameObject GameOver; public GameObject[] Tasks; public GameObject[] Menues; public GameObject LiveDeerObj;

	/// <summary>
	/// readingXmlData fills these for the current level, and setHeaderUI divides the XP bar by
	/// xpNeeded; both keep their old values if the XML has no entry for that level.
	/// </summary>
	public int xpNeeded; public int levelNo;

	float timerCash;
	float timerGold;

	public ParticleSystem CashEffect;
	public ParticleSystem GoldEffect; 

	/// <summary>
	/// Counts hunts in this session only, unlike the saved "hunt" key.
	/// </summary>
	int kills;

	/// <summary>
	/// Cash animation state: cashCurrent is the displayed value, cashTarget is the total it climbs
	/// to, and cashValue is the amount to save when it arrives.
	/// </summary>
	int cashTarget;
	int cashCurrent;
	int cashValue;

	int goldTarget;
	int goldCurrent;
	int goldValue;

	int xpTarget;
	int xpCurrent;
	int xpValue;

	int lvlTarget;
	int lvlCurrent;
	int lvlValue;

	/// <summary>
	/// isCounter turns on the animation block in Update and is not cleared afterwards; the
	/// per-currency flags decide which counter actually runs.
	/// </summary>
	bool isCounter;
	bool isCashUpdated;
	bool isGoldUpdated;
	bool isXpUpdated;
	bool isLevelUpdated;

	/// <summary>
	/// Takes the last child of the document's last node and scans that node's children for an
	/// element named "xp_" plus the saved level, e.g. "xp_3" at level 3. Inside that element,
	/// xp_need sets xpNeeded and player_level sets levelNo; int.Parse throws on text that is not an
	/// integer.
	/// </summary>
	void readingXmlData(string file)
	{
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
		xmlDoc.LoadXml(file);
		System.Xml.XmlNode node = xmlDoc.LastChild.LastChild;
		
		int i,j;
		int childCount = node.ChildNodes.Count;      // number of childs
		for (i = 0; i < childCount; i++)
		{
			System.Xml.XmlNode node_child = node.ChildNodes.Item(i);
			
			if(node_child.Name.Equals("xp_"+PlayerPrefs.GetInt("curr_lvl").ToString()))
			{
				for (j = 0; j < node_child.ChildNodes.Count; j++)
				{
					System.Xml.XmlNode child = node_child.ChildNodes.Item(j);
					
					if(child.Name == "xp_need")
					{
						xpNeeded = int.Parse(child.InnerText);
					}
					
					else if(child.Name == "player_level")
					{
						levelNo = int.Parse(child.InnerText);
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Writes first-run values only for keys not yet present, so an existing save keeps its values.
	/// </summary>
	void setDefaultGamePrefs()
	{
		if (!PlayerPrefs.HasKey("hunt"))
		{
			PlayerPrefs.SetInt("hunt", 0);
		}
		
		if (!PlayerPrefs.HasKey("total_gold"))
		{
			PlayerPrefs.SetInt("total_gold", 100);   // 100 for player
		}
		
		if (!PlayerPrefs.HasKey("total_cash"))
		{
			PlayerPrefs.SetInt("total_cash", 1500);
		}
		
		if (!PlayerPrefs.HasKey("total_energy"))
		{
			PlayerPrefs.SetInt("total_energy", 10);
		}
		
		if (!PlayerPrefs.HasKey("curr_energy"))
		{
			PlayerPrefs.SetInt("curr_energy", 10);
		}

		if (!PlayerPrefs.HasKey("curr_xp"))
		{
			PlayerPrefs.SetInt("curr_xp", 0);
		}

		if (!PlayerPrefs.HasKey("curr_lvl"))
		{
			PlayerPrefs.SetInt("curr_lvl", 1);
		}
	}//end setDefaultGamePrefs()
	
	
	/// <summary>
	/// Applies a change to the saved value chosen by type, then redraws its header element; passing
	/// 0 only redraws. An unrecognised type does nothing.
	/// </summary>
	void setHeaderUI(string type,int value)
	{
		if(type == "lvl")
		{
			PlayerPrefs.SetInt("curr_lvl", PlayerPrefs.GetInt("curr_lvl")+value);

			currentLvl = PlayerPrefs.GetInt("curr_lvl");
			lvlTxt.text = currentLvl.ToString();
		}

		if(type == "xp")
		{
			PlayerPrefs.SetInt("curr_xp", PlayerPrefs.GetInt("curr_xp")+value);
			currentXp = PlayerPrefs.GetInt("curr_xp");
			nextTargetXp = xpNeeded;

			xpText.text = currentXp.ToString()+"/"+nextTargetXp.ToString();
			// The bar is drawn before the level-up check, so when XP reaches the need, the call
			// below replaces this drawing.
			xpBar.fillAmount = (float)currentXp/(float)nextTargetXp ;

			// Example: with a need of 100 and 90 saved, a gain of 30 gives 120. Then 20 is stored,
			// the level rises by 1, and the new level's need is read from the XML.
			if(currentXp >= nextTargetXp)
			{
				int XPtoAdd = currentXp - nextTargetXp;
				PlayerPrefs.SetInt("curr_xp",XPtoAdd);
				currentXp = PlayerPrefs.GetInt("curr_xp");
				setHeaderUI("lvl",1);
				
				// Reloaded here because xpNeeded must match the level just reached, which
				// readingXmlData finds through curr_lvl.
				TextAsset targetFile = Resources.Load("CustomData/PlayerLevels") as TextAsset;
				readingXmlData(targetFile.text);
				// Passing 0 redraws the reduced XP against the new level's need, and carries what
				// is still over it into the level after.
				setHeaderUI("xp",0);
			}
		}
		
		if(type == "gold")
		{
			PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold")+value);
			goldTxt.text = PlayerPrefs.GetInt("total_gold").ToString();
		}
		
		if(type == "cash")
		{
			PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash")+value);
			cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
		}
		
		if(type == "energy")
		{
			// Energy runs the other way: value is spent, so a positive value lowers curr_energy.
			PlayerPrefs.SetInt("curr_energy", PlayerPrefs.GetInt("curr_energy")-value);
			currentEnergy = PlayerPrefs.GetInt("curr_energy");
			TotalEnergy = PlayerPrefs.GetInt("total_energy");
			
			// Going below 0 refills energy to 10 and redraws; spending 3 with 2 left gives -1 and
			// then 10.
			if(currentEnergy < 0)
			{
				PlayerPrefs.SetInt("curr_energy",10);
				currentEnergy = PlayerPrefs.GetInt("curr_energy");
				setHeaderUI("energy",0);
			}
			energyBar.fillAmount = (float)currentEnergy / (float)TotalEnergy;
		}

		if(type == "score")
		{
			PlayerPrefs.SetInt("player_score", PlayerPrefs.GetInt("player_score")+value);
			scoreTxt.text = PlayerPrefs.GetInt("player_score").ToString();
		}
	} //end setHeaderUI()

	// Use this for initialization
	void Start () 
	{
		Time.timeScale = 1;
		// Created only for its constructor, which seeds the kill counter keys.
		GameConstants GC = new GameConstants();
		setDefaultGamePrefs();

		TextAsset targetFile = Resources.Load("CustomData/PlayerLevels") as TextAsset;
		// Loaded before the header redraws because the XP redraw divides by xpNeeded.
		readingXmlData(targetFile.text);

		OpenTask(string.Empty);
		OpenMenu("MainMenu");
		// Each call with 0 only redraws from the saved values.
		setHeaderUI("cash",0);
		setHeaderUI("gold",0);
		setHeaderUI("xp",0);
		setHeaderUI("energy",0);
		setHeaderUI("lvl",0);
		setHeaderUI("score",0);

		// GameStatus picks a result overlay to show over the level selection menu; any other value
		// leaves the main menu open.
		if(PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
		{
			OpenMenu("LevelSelection");
			GameObject GameUpObject = Instantiate(GameUp);
			GameUpObject.name = "GameUpMenu";

			GameUpObject.transform.SetParent(gameObject.transform, false);
		}
		else if(PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
		{
			OpenMenu("LevelSelection");
			GameObject GameOverObject = Instantiate(GameOver);
			GameOverObject.name = "GameUp Menu";

			GameOverObject.transform.SetParent(gameObject.transform, false);
		}
		QualitySettings.vSyncCount = 0;
		AllAds.Instance.showBanner();  
		print("Chussssss");
	}

	void OnEnable()
	{
		CashEffect.Stop();
		GoldEffect.Stop();
	}

	// Update is called once per frame
	void Update () 
	{
		// GameObject.Find on the name "Exit" stops a second exit popup while one is open, and no
		// popup opens while a Loading object is present.
		if (Input.GetKeyUp (KeyCode.Escape) && !GameObject.Find ("Exit") && !FindObjectOfType<Loading>()) 
		{
			GameObject c = Instantiate(popup);
			c.name = "Exit";
			c.GetComponent<PopUp>().setPopUp("Exit", "Do you want to exit?", "Yes", "quit");
			c.GetComponent<RectTransform>().SetParent(transform, false);
            FindObjectOfType<AllAds>().ShowUnityAds();
		} 

		if (isCounter)
		{
			timerCash+=Time.deltaTime;
			timerGold+=Time.deltaTime;
			if(isCashUpdated)
			{
				// With this tiny threshold, the cash display rises by 10 almost every frame: a
				// gain of 250 from 1500 takes about 25 frames.
				if(timerCash >= 0.0001f)
				{
					timerCash = 0;
					cashCurrent+=10;
					cashTxt.color = Color.cyan;
					cashTxt.text = cashCurrent.ToString();
				}

				// The displayed count can pass the target by up to 9; setHeaderUI then saves
				// cashValue once and rewrites the text with the exact total. A negative gain ends
				// on the first frame.
				if(cashCurrent >= cashTarget)
				{
					isCashUpdated = false;
					setHeaderUI("cash", cashValue);
					cashTxt.color = Color.white;
					cashTarget = 0 ;
					cashValue = 0;
					CashEffect.Stop();
				}
			}//end cashCounter

			if(isGoldUpdated)
			{
				// Gold rises by 1 every tenth of a second, so a gain of 5 takes about half a
				// second.
				if(timerGold >= 0.1f)
				{
					timerGold  = 0;
					goldCurrent += 1;
					goldTxt.color = Color.cyan;
					goldTxt.text = goldCurrent.ToString();
				}
				
				if(goldCurrent >= goldTarget)
				{
					isGoldUpdated = false;
					setHeaderUI("gold", goldValue);
					goldTxt.color = Color.white;
					goldTarget = 0 ;
					goldValue = 0;
					GoldEffect.Stop();
				}
			}//end GoldCounter
		}//end Counter

	}//end update

	/// <summary>
	/// Shows the panel whose name matches and hides every other one through its CanvasGroup. Start
	/// passes an empty string, so no task shows unless a task object has an empty name.
	/// </summary>
	public void OpenTask (string name) 
	{
		//Close others tasks and open only "name" task
		foreach (GameObject item in Tasks) 
		{
			if (item.name == name) 
			{
				CanvasGroup c1 = item.GetComponent<CanvasGroup>();
				c1.alpha = 1;
				c1.interactable = true;
				c1.blocksRaycasts = true;
			} 
			else 
			{
				CanvasGroup c2 = item.GetComponent<CanvasGroup>();
				c2.alpha = 0;
				c2.interactable = false;
				c2.blocksRaycasts = false;
			}
		}
	}//end OpenTask()

	/// <summary>
	/// Menus use the same show-one, hide-the-rest rule, and the back button reads "Exit" on the
	/// main menu and "Back" on any other menu.
	/// </summary>
	public void OpenMenu ( string name ) 
	{
		//Close others Menues and open only "name" menu
		foreach (GameObject item in Menues) 
		{
			if (item.name == name) 
			{
				CanvasGroup c1 = item.GetComponent<CanvasGroup>();
				c1.alpha = 1;
				c1.interactable = true;
				c1.blocksRaycasts = true;
				if(item.name == "MainMenu")
				{
					backBtnTxt.text = "Exit";
				}
				else
				{
					backBtnTxt.text = "Back";
				}
			} 
			else 
			{
				CanvasGroup c2 = item.GetComponent<CanvasGroup>();
				c2.alpha = 0;
				c2.interactable = false;
				c2.blocksRaycasts = false;
			}
		}
	}//end OpenMenu()

	/// <summary>
	/// Finds the shown menu by its alpha of 1 and opens its parent menu, sending a screen view for
	/// most of them; on the main menu it raises the exit popup instead. Nothing happens if no
	/// listed menu is shown.
	/// </summary>
	public void Back()
	{
		foreach (GameObject item in Menues) 
		{
			if(item.GetComponent<CanvasGroup>().alpha == 1)
			{
				if(item.name == "MainMenu")
				{
					if (!GameObject.Find ("Exit") && !FindObjectOfType<Loading>()) 
					{
						GameObject c = Instantiate(popup);
						c.name = "Exit";
						c.GetComponent<RectTransform>().SetParent(transform, false);
						c.GetComponent<PopUp>().setPopUp("Exit", "Do you want to exit?", "Yes", "quit");
						FindObjectOfType<AllAds>().ShowUnityAds();
					}
					break;
				}
				else if(item.name == "SeasonSelection")
				{
					OpenMenu("MainMenu");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}
				else if(item.name == "LevelSelection")
				{
					OpenMenu("SeasonSelection");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Season Screen");
					break;
				}
				else if(item.name == "Tasks")
				{
					OpenMenu("MainMenu");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}
				else if(item.name == "GunStore")
				{
					OpenMenu("LevelSelection");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Level Selection Screen");
					break;
				}
				else if(item.name == "MoreGames")
				{
					OpenMenu("MainMenu");
					break;
				}
				else if(item.name == "GameStore")
				{
					OpenMenu("MainMenu");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}
				else if(item.name == "Settings")
				{
					OpenMenu("MainMenu");
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Home Screen");
					break;
				}

			}
		}
		
	}//end Back menu


	/// <summary>
	/// Increments both the saved total and the session count, then sends the saved total to
	/// UpdateKills on this object and its children; no receiver is required.
	/// </summary>
	public void Hunt () 
	{
		PlayerPrefs.SetInt("hunt", PlayerPrefs.GetInt("hunt") + 1);
		kills++;
		callback.text = "Killed : "+kills;
		BroadcastMessage ("UpdateKills", PlayerPrefs.GetInt("hunt"), SendMessageOptions.DontRequireReceiver);
	}//end Hunt()
	

	/// <summary>
	/// Starts the animated gain without saving it; the saved total changes only when Update reaches
	/// cashTarget. A second call before then restarts from the saved total and replaces cashValue.
	/// </summary>
	public void UpdateCash(int inc)
	{
		isCounter = true;
		cashCurrent = PlayerPrefs.GetInt("total_cash");
		cashTarget = PlayerPrefs.GetInt("total_cash") + inc;
		isCashUpdated = true;
		cashValue = inc;
		CashEffect.Play();
	}//end UpdateCash()

	public void UpdateGold(int inc)
	{
		isCounter = true;
		goldCurrent = PlayerPrefs.GetInt("total_gold");
		goldTarget = PlayerPrefs.GetInt("total_gold") + inc;
		goldValue = inc;
		isGoldUpdated = true;
		GoldEffect.Play();
	}//end UpdateGold()

	/// <summary>
	/// The argument is the energy to spend, since setHeaderUI subtracts it.
	/// </summary>
	public void UpdateEnergy(int inc)
	{
		setHeaderUI("energy",inc);
	}//end UpdateEnergy()

	public void PurchaseEnergy()
	{
		// Only shows a popup, and the popup's action key, such as "energyPurchase", decides what
		// happens next. The cap of 10 and the price of 100 cash here match the popup text.
		if(PlayerPrefs.GetInt("curr_energy") < 10)
		{
			print("Energy : "+PlayerPrefs.GetInt("curr_energy"));
			if(PlayerPrefs.GetInt("total_cash") >= 100)
			{
				GameObject PopUpNew = Instantiate(popup);
				PopUpNew.name = "EnergyPurchase";
				PopUpNew.GetComponent<PopUp>().setPopUp("Purchase Energy", "Click 'OK' to purchase 1 Energy for 100 Cash.", "OK", "energyPurchase");
				PopUpNew.gameObject.transform.SetParent(gameObject.transform, false);
			}
			else
			{
				GameObject PopUpNew = Instantiate(popup);
				PopUpNew.name = "NotEnoughCash";
				PopUpNew.GetComponent<PopUp>().setPopUp("Insufficient Cash", "Do you want to purchase Cash Packs?", "Store", "nocash");
				PopUpNew.gameObject.transform.SetParent(gameObject.transform, false);
			}
		}
		else
		{
			GameObject PopUpNew = Instantiate(popup);
			PopUpNew.name = "EnergyPurchase";
			PopUpNew.GetComponent<PopUp>().setPopUp("Energy FULL", "Enjoy your hunt!", "OK", "ok");
			PopUpNew.gameObject.transform.SetParent(gameObject.transform, false);
		}
	}//end purchaseEnergy()

	/// <summary>
	/// Adds 1 to saved energy whatever inc is, then redraws.
	/// </summary>
	public void EnergyAdd(int inc)
	{
		PlayerPrefs.SetInt("curr_energy", PlayerPrefs.GetInt("curr_energy") + 1);
		setHeaderUI("energy",0);
	}//end energy()

	public void UpdateXP(int inc)
	{
		setHeaderUI("xp",inc);
	}//end UpdateXP()

	/// <summary>
	/// inc is added to the saved level, so it is a step rather than the new level.
	/// </summary>
	public void UpdateLevel(int inc)
	{
		callback.text = "Level "+inc+" Up";
		setHeaderUI("lvl",inc);
	}//end Level Up()

	public void UpdateScore(int inc)
	{
		setHeaderUI("score",inc);
	}//end updatescore()
	

	/// <summary>
	/// Spends cost only if the saved cash covers it, then redraws: a cost of 200 with 1500 cash
	/// leaves 1300 and returns true. Otherwise nothing changes and it returns false; buyFromGold
	/// does the same with gold.
	/// </summary>
	public bool buyFromCash(int cost)
	{
		if(cost <=  PlayerPrefs.GetInt("total_cash"))
		{
			PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash")-cost);
			setHeaderUI("cash",0);
			
			return true;
			
		}//end we have enough bux to buy thing
		return false;
	}//end buyfromCash();
	
	public bool buyFromGold(int cost)
	{
		if(cost <=  PlayerPrefs.GetInt("total_gold"))
		{
			PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold")-cost);
			setHeaderUI("gold",0);
			
			return true;
			
		}//end we have enough bux to buy thing
		
		return false;
	}//end buyFromGold();
	

}
