/*
 * Stores the sound and music on/off choices in PlayerPrefs as the strings "True" or "False", shows
 * them on two UI toggles and a music source, and turns named button presses into menu changes,
 * currency grants, popups and store pages. Awake fills in any missing preference with "True"
 * before reading it, so a first launch starts with both sound and music on. Start then finds the
 * GameController and analytics object that actionOfButton calls into. Every click sound checks the
 * sound preference at the moment it plays.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonClickActions : MonoBehaviour {
	public GameController GC;
	public Toggle Sounds, Musics;
	public AudioSource MusicSource;
	public AudioClip ClickSound;
	public GoogleAnalyticsV4 googleAnalytics;
		// Use this for initialization
		void Awake ()
		{
			// Both keys must exist before musicSetting and soundSetting read them, so a first
			// launch starts with sound and music enabled.
			if (!PlayerPrefs.HasKey ("Sounds")) {
					PlayerPrefs.SetString ("Sounds", "True");
				}
			
				if (!PlayerPrefs.HasKey ("Musics")) {
					PlayerPrefs.SetString ("Musics", "True");
				}
			
			musicSetting ();
			soundSetting ();
		}

		void Start ()
		{
				GC = FindObjectOfType (typeof(GameController)) as GameController;
				googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
		}

		// Update is called once per frame
		void Update ()
		{

		}
	/// <summary>
	/// The preference is read on every click, so a change made through setSound takes effect on the
	/// next press without any other refresh.
	/// </summary>
	public void click()
	{
		if (PlayerPrefs.GetString("Sounds").Equals("True"))
		{
					GetComponent<AudioSource>().PlayOneShot (ClickSound);
				}
	}

	/// <summary>
	/// Makes the music source and the Musics toggle match the stored preference; it runs from Awake
	/// and again after every setMusic.
	/// </summary>
	void musicSetting()
	{

		if (PlayerPrefs.GetString("Musics").Equals("True"))
		{
			MusicSource.Play();
			Musics.isOn = true;
		}
		else{
			MusicSource.Stop();
			Musics.isOn = false;
		}
	}

	/// <summary>
	/// Only moves the toggle; no audio source needs to start or stop, because click and the task
	/// rows check the preference themselves.
	/// </summary>
	void soundSetting()
	{
				
		if (PlayerPrefs.GetString("Sounds").Equals("True"))
		{
			Sounds.isOn = true;
		}
		else{
			Sounds.isOn = false;
		}
	}

	public void setSound(bool s)
	{
		// bool.ToString yields "True" or "False", the exact strings the Equals checks compare
		// against.
		PlayerPrefs.SetString("Sounds",s.ToString());
				print ("Sound is " + s.ToString ());
	}

	public void setMusic(bool m)
	{

		// The setting is saved first, then musicSetting reads it back, so the music starts or
		// stops at once.
		PlayerPrefs.SetString("Musics",m.ToString());
		musicSetting ();

		print ("Music is " + m.ToString ());

	}

	/// <summary>
	/// Picks the action by exact string; an unmatched string does nothing. Most branches play the
	/// click and then open a menu, while cash, gold, xp and energy grant fixed amounts through
	/// GameController without a click.
	/// </summary>
	public void actionOfButton(string btn_type)
	{
		if (btn_type == "store")
				{
					if (googleAnalytics!=null) {
						googleAnalytics.LogScreen("Store Screen");
					}
					click ();
					GC.OpenMenu ("GameStore");
				}else if (btn_type == "play_to_levels")
				{
				googleAnalytics.LogScreen("Season Selection Screen");
					click ();
					GC.OpenMenu ("SeasonSelection");

				} else if (btn_type == "game_tasks")
				{
			click ();
			// Opens the Tasks menu and then selects its daily tab inside it.
			GC.OpenMenu("Tasks");
			GC.OpenTask("DailyTasks");
				}else if (btn_type == "achievements")
				{
				googleAnalytics.LogScreen("Game Achevements Screen");
					click ();
					GC.OpenTask("GameAch");
				}else if (btn_type == "leaderboard")
				{
			click ();
			Application.LoadLevel(3);
				}else if (btn_type == "daily_tasks")
				{
				googleAnalytics.LogScreen("Daily Task Screen");
					click ();
					GC.OpenTask ("DailyTasks");
					
				} else if (btn_type == "back_to_main")
				{
				googleAnalytics.LogScreen("Home Screen");
					click ();
				GC.OpenMenu ("MainMenu");
					
				} else if (btn_type == "GunStore")
				{
				googleAnalytics.LogScreen("Gun Store Screen");
			click ();
			GC.OpenMenu("GunStore");
					
				} else if (btn_type == "settings")
				{
				GC.OpenMenu("Settings");
					click ();
				} else if (btn_type == "cash")
				{
					GC.UpdateCash(50);
				} else if (btn_type == "gold")
				{
					GC.UpdateGold(100);
				} else if (btn_type == "xp")
				{
					GC.UpdateXP(10);
				} else if (btn_type == "energy")
				{
					GC.UpdateEnergy(1);
				}else if (btn_type == "back")
				{
					click();
					GC.Back();
				}else if (btn_type == "PopUpBeforeVideo")
				{
					click();
					// The popup is created from the controller's prefab and named, so its buttons
					// can tell which popup they belong to.
					GameObject Popup = Instantiate(GC.popup);
					Popup.name = "WatchVideo";
					Popup.GetComponent <PopUp> ().setPopUp ("Watch Video!",
					                                        "Watch Video and get reward of "+
					                                        "100"+" Cash", "Watch Now","RewardedVideo");
					// Passing false keeps the popup's local layout when it is parented under the
					// controller, instead of keeping its world position.
					Popup.gameObject.transform.SetParent (GC.gameObject.transform, false);
				}
				else if (btn_type == "rateus") {
			click();
						// This branch and the three Link branches each play the click and then
						// open a store page in the external browser or store app.
						Application.OpenURL (
								"https://play.google.com/store/apps/details?id=com.eldelio.dino.hunt.jurassic.expedition");

				} 
		else if (btn_type == "Link1")
		{
			click ();
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.eldelio.gunship.battle.free.game");
			
		}
		
		else if (btn_type == "Link2")
		{
			click();
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.syravel.sniper.counter.strike");
			
		}
		
		else if (btn_type == "Link3")
		{
			click();
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.syravel.jungle.hunting.adventure");
		}
	}
}
