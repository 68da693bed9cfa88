/*
 * Runs one achievement card in a task list. It shows progress toward a target as a bar fill and
 * "current/target" text, switches the button label between "In Progress", "Claim!" and "Claimed",
 * and pays the reward when the player claims it. Each card keeps its state in PlayerPrefs under
 * its GameObject name, as "NotDone", "Done" or "Claimed". The update routines only move NotDone to
 * Done, and ActionBtn only moves Done to Claimed. setGameAchievement fills the card, and then the
 * routine for its type reads a counter from GameConstants and toggles the shared "isClaim" bool on
 * the Animator tagged "Tasks".
 */
using UnityEngine.UI;
using UnityEngine;

public class GameAchievementComponents : MonoBehaviour {

	public Text rewardText, taskStatus;
	public Image bar;
	public Button btn;
	public Text TaskTitle;
	GameController GC;
	/// <summary>
	/// Icons assigned to RewardIcon by setGameAchievement: icooGold for "gold" rewards and iconCash
	/// for "cash" rewards.
	/// </summary>
	public Sprite icooGold,iconCash;
	public Image RewardIcon;
	/// <summary>
	/// Compared with "cash" and "gold" in ActionBtn. Any other value pays nothing.
	/// </summary>
	public string TypeOfReward;
	public int RewardValue;
	public AudioClip clicked, Completed, Collected;
	/// <summary>
	/// "ach_cash", "ach_gold" and "ach_level" select their own routines, and any other value goes
	/// to UpdateKillsAch. That routine matches the value against creature names, and a value it
	/// does not match leaves the card unchanged.
	/// </summary>
	public string typeOfAchievement;
	/// <summary>
	/// setGameAchievement sets only the target that matches the achievement type. A target of zero
	/// turns the fill calculation into a float division by zero, which gives Infinity or NaN rather
	/// than throwing.
	/// </summary>
	public int totalKill, totalLevel, totalCash, totalGold;
	/// <summary>
	/// Looked up once in Start. It may be null when the scene has no such object, which is why
	/// ActionBtn checks it before logging.
	/// </summary>
	GoogleAnalyticsV4 googleAnalytics;

	/// <summary>
	/// Read and written only by UpdateKillsAch. Start and OnEnable clear it.
	/// </summary>
	bool isKilled;

	/// <summary>
	/// Every time the card is enabled, the button is reset to "In Progress" and made clickable, and
	/// a kill card may complete again. Only a later update call puts back "Claim!" or "Claimed", so
	/// the update has to run after this.
	/// </summary>
	void OnEnable(){

		Text btnTitle = btn.GetComponentInChildren<Text>();
		btnTitle.text = "In Progress";
		btn.interactable =true;
		isKilled = false;
		GC = FindObjectOfType<GameController> ();
	}

	/// <summary>
	/// Refreshes the card from the current counters with the same dispatch as Start. It does not
	/// set any target, so the target for the current type must already be in place, normally from
	/// setGameAchievement.
	/// </summary>
	public void  UpdateRecords(){

		if (typeOfAchievement.Equals("ach_cash")) {
			updateCashAch ();
		} else if (typeOfAchievement.Equals ("ach_gold")) {
			updateGoldAch ();
		} else if (typeOfAchievement.Equals ("ach_level")) {
			updateLevelAch ();
		} else {
			UpdateKillsAch ();
		
		}
	}

	/// <summary>
	/// Unity calls Start after the first OnEnable, so this first refresh sees the reset "In
	/// Progress" label and can replace it with "Claim!" or "Claimed".
	/// </summary>
	void Start(){

		googleAnalytics = FindObjectOfType<GoogleAnalyticsV4> ();
		 isKilled = false;
	if (typeOfAchievement.Equals("ach_cash")) {
			updateCashAch();
		}
		else if (typeOfAchievement.Equals("ach_gold")) {
			updateGoldAch();
		}

		else if (typeOfAchievement.Equals("ach_level")) {
			updateLevelAch();
		}

		else{
		UpdateKillsAch ();

	}
}

	/// <summary>
	/// Plays the clip only when the "Sounds" preference is exactly "True"; any other stored value
	/// mutes it. It needs an AudioSource on this same GameObject.
	/// </summary>
	void Sound(AudioClip aud){
		if(	PlayerPrefs.GetString("Sounds").Equals("True")){
			GetComponent<AudioSource>().PlayOneShot(aud);
		}
	}
	void Update(){
	}

	/// <summary>
	/// Fills the card for a kill target. For example, getGameTrex() returning 3 with totalKill 10
	/// gives fill 0.3 and "3/10". At 10 or more it shows "10/10" and "Claim!", even when the count
	/// is 12.
	/// </summary>
	public void UpdateKillsAch(){

		// The claimed check comes first, so a finished card never shows partial progress or
		// replays the completion sound.
		if (PlayerPrefs.GetString(gameObject.name).Equals("Claimed")){
			taskStatus.text =totalKill.ToString()+"/"+totalKill.ToString();
			btn.GetComponentInChildren<Text>().text = "Claimed";
            
            bar.fillAmount = 1;
			
			// Every claimed card clears the shared flag when it refreshes. The flag's final value
			// therefore depends on the order in which cards refresh relative to a card that sets
			// it.
			if (GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
				GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", false);
			}
			return;

		}


		// Each creature branch repeats the same steps. Only the GameConstants getter differs.
		if (typeOfAchievement.Equals("Allosaurus")){

			// Multiplying by 1.0f forces float division. Integer division would give 0 until the
			// target was reached.
			bar.fillAmount = GameConstants.getGameAllosaurus()*1.0f / totalKill;
			taskStatus.text =GameConstants.getGameAllosaurus().ToString()+"/"+totalKill.ToString();
			// isKilled stops the completion sound and the "isClaim" flag from firing again on
			// every later refresh of this card. It is reset in Start and OnEnable, so the refresh
			// after re-enabling the card puts "Claim!" back. The level, cash and gold paths have no
			// such guard and replay the sound on each update.
			if(GameConstants.getGameAllosaurus() >=totalKill && !isKilled){
				// Only NotDone is promoted. A Done card stays Done, and a Claimed card has already
				// returned above.
				if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
					PlayerPrefs.SetString(gameObject.name,"Done");
				}
				
				Sound(Completed);

				// Overwrites the live count, so a count past the target still reads target/target.
				taskStatus.text =totalKill.ToString()+"/"+totalKill.ToString();
				btn.GetComponentInChildren<Text>().text = "Claim!";
				bar.fillAmount = 1;
				
				// The flag is read first and written only when it is false, so a flag that is
				// already set stays as it is.
				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
				}
				isKilled = true;

			}
		}

		else if (typeOfAchievement.Equals("T_rex")){

			bar.fillAmount = GameConstants.getGameTrex()*1.0f / totalKill;
			taskStatus.text =GameConstants.getGameTrex().ToString()+"/"+totalKill.ToString();
			if(GameConstants.getGameTrex() >=totalKill && !isKilled){
				if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
					PlayerPrefs.SetString(gameObject.name,"Done");
				}
				Sound(Completed);

				taskStatus.text =totalKill.ToString()+"/"+totalKill.ToString();
				btn.GetComponentInChildren<Text>().text = "Claim!";
				bar.fillAmount = 1;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
				}
				isKilled = true;

			}
		}

		else if (typeOfAchievement.Equals("Compsogn")){

			bar.fillAmount = GameConstants.getGameCompsogn()*1.0f / totalKill;
			taskStatus.text =GameConstants.getGameCompsogn().ToString()+"/"+totalKill.ToString();
			if(GameConstants.getGameCompsogn() >=totalKill && !isKilled){
				if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
					PlayerPrefs.SetString(gameObject.name,"Done");
				}
				Sound(Completed);

				taskStatus.text =totalKill.ToString()+"/"+totalKill.ToString();
				btn.GetComponentInChildren<Text>().text = "Claim!";
				bar.fillAmount = 1;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
				}
				
				isKilled = true;

			}
		}
		else if (typeOfAchievement.Equals("Triceratops")){

			bar.fillAmount = GameConstants.getGameTriceratops()*1.0f / totalKill;
			taskStatus.text =GameConstants.getGameTriceratops().ToString()+"/"+totalKill.ToString();
			if(GameConstants.getGameTriceratops() >=totalKill && !isKilled){
				if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
					PlayerPrefs.SetString(gameObject.name,"Done");
				}
				Sound(Completed);

				taskStatus.text =totalKill.ToString()+"/"+totalKill.ToString();
				btn.GetComponentInChildren<Text>().text = "Claim!";
				bar.fillAmount = 1;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
				}
				
				isKilled = true;

			}
		}


		else if (typeOfAchievement.Equals("Parasaurolophus")){

			bar.fillAmount = GameConstants.getGameParasaurolophus()*1.0f / totalKill;
			taskStatus.text =GameConstants.getGameParasaurolophus().ToString()+"/"+totalKill.ToString();
			if(GameConstants.getGameParasaurolophus() >=totalKill && !isKilled){
				if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
					PlayerPrefs.SetString(gameObject.name,"Done");
				}
				Sound(Completed);

				taskStatus.text =totalKill.ToString()+"/"+totalKill.ToString();
				btn.GetComponentInChildren<Text>().text = "Claim!";
				bar.fillAmount = 1;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
				}
				isKilled = true;

			}
		}


		else if (typeOfAchievement.Equals("Tirano")){

			bar.fillAmount = GameConstants.getGameTirano()*1.0f / totalKill;
			taskStatus.text =GameConstants.getGameTirano().ToString()+"/"+totalKill.ToString();
			if(GameConstants.getGameTirano() >=totalKill && !isKilled){
				if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
					PlayerPrefs.SetString(gameObject.name,"Done");
				}
				Sound(Completed);

				taskStatus.text =totalKill.ToString()+"/"+totalKill.ToString();
				btn.GetComponentInChildren<Text>().text = "Claim!";
				bar.fillAmount = 1;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
				}
				
				isKilled = true;

			}
		}

		else if (typeOfAchievement.Equals("Spino")){

			bar.fillAmount = GameConstants.getGameSpino()*1.0f / totalKill;
			taskStatus.text =GameConstants.getGameSpino().ToString()+"/"+totalKill.ToString();
			if(GameConstants.getGameSpino() >=totalKill && !isKilled){
				if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
					PlayerPrefs.SetString(gameObject.name,"Done");
				}
				Sound(Completed);

				taskStatus.text =totalKill.ToString()+"/"+totalKill.ToString();
				btn.GetComponentInChildren<Text>().text = "Claim!";
				bar.fillAmount = 1;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
				}
				
				isKilled = true;

			}
		}


		else if (typeOfAchievement.Equals("Carnot")){

			bar.fillAmount = GameConstants.getGameCarnot()*1.0f / totalKill;
			taskStatus.text =GameConstants.getGameCarnot().ToString()+"/"+totalKill.ToString();
			if(GameConstants.getGameCarnot() >=totalKill && !isKilled){
				if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
				PlayerPrefs.SetString(gameObject.name,"Done");
			}
				Sound(Completed);

				taskStatus.text =totalKill.ToString()+"/"+totalKill.ToString();
				btn.GetComponentInChildren<Text>().text = "Claim!";
				bar.fillAmount = 1;
			
				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
				}
				
				isKilled = true;

			}
		}

		else if (typeOfAchievement.Equals("Bronto")){

			bar.fillAmount = GameConstants.getGameBronto()*1.0f / totalKill;
			taskStatus.text =GameConstants.getGameBronto().ToString()+"/"+totalKill.ToString();
			if(GameConstants.getGameBronto() >=totalKill && !isKilled){
				if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
					PlayerPrefs.SetString(gameObject.name,"Done");
				}
				Sound(Completed);
				taskStatus.text =totalKill.ToString()+"/"+totalKill.ToString();

				btn.GetComponentInChildren<Text>().text = "Claim!";
				bar.fillAmount = 1;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
				}
				isKilled = true;

			}
		}
	}
	/// <summary>
	/// Same shape as the kill routine, using the player level. A level of 4 with totalLevel 5 gives
	/// fill 0.8 and "4/5". From level 5 upward it shows "5/5" and "Claim!".
	/// </summary>
	public void updateLevelAch(){
		if( PlayerPrefs.GetString(gameObject.name).Equals("Claimed")){
			taskStatus.text  = totalLevel.ToString()+"/"+totalLevel.ToString();

			btn.GetComponentInChildren<Text>().text = "Claimed";
			bar.fillAmount = 1;
			if (GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
				GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", false);
			}

				return;
			
		}
		bar.fillAmount = GameConstants.getPlayerLevel() *1.0f/ totalLevel;
		taskStatus.text  =GameConstants.getPlayerLevel().ToString()+"/"+totalLevel.ToString();
		// With no isKilled-style guard, this branch runs again on every refresh while the level
		// stays at or above the target.
		if( GameConstants.getPlayerLevel() >=totalLevel){
			if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
				PlayerPrefs.SetString(gameObject.name,"Done");
			}
			Sound(Completed);
			taskStatus.text  = totalLevel.ToString()+"/"+totalLevel.ToString();
			btn.GetComponentInChildren<Text>().text = "Claim!";
			bar.fillAmount = 1;

			if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
				GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
			}

		}

		// Logs the stored state of this card on each call that does not hit the claimed early
		// return.
		print(PlayerPrefs.GetString(gameObject.name) +" Levels");
	}

	/// <summary>
	/// Same flow as updateLevelAch, driven by the cash total from GameConstants. A total of 250
	/// with target 1000 gives fill 0.25 and "250/1000".
	/// </summary>
	public void updateCashAch(){
		if( PlayerPrefs.GetString(gameObject.name).Equals("Claimed")){
			taskStatus.text  = totalCash.ToString()+"/"+totalCash.ToString();
			btn.GetComponentInChildren<Text>().text = "Claimed";
			bar.fillAmount = 1;
			if (GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
				GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", false);
			}

			return;
			
		}
		bar.fillAmount = GameConstants.getTotalCash()*1.0f / totalCash;
		taskStatus.text  =GameConstants.getTotalCash().ToString()+"/"+totalCash.ToString();
		if( GameConstants.getTotalCash() >=totalCash){
			if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
				PlayerPrefs.SetString(gameObject.name,"Done");
			}
			Sound(Completed);
			taskStatus.text  = totalCash.ToString()+"/"+totalCash.ToString();
			btn.GetComponentInChildren<Text>().text = "Claim!";
			bar.fillAmount = 1;
	
			if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
				GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
			}	

		}

		print(PlayerPrefs.GetString(gameObject.name) +" Cash Ach");
	}
	/// <summary>
	/// Same flow, driven by the gold total from GameConstants against totalGold.
	/// </summary>
	public void updateGoldAch(){
		if( PlayerPrefs.GetString(gameObject.name).Equals("Claimed")){
			taskStatus.text  = totalGold.ToString()+"/"+totalGold.ToString();
			btn.GetComponentInChildren<Text>().text = "Claimed";
			bar.fillAmount = 1;
			if (GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
				GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", false);
			}

			return;
			
		}
		bar.fillAmount = GameConstants.getTotalGold()*1.0f / totalGold;
		taskStatus.text  =GameConstants.getTotalGold().ToString()+"/"+totalGold.ToString();
		if( GameConstants.getTotalGold() >=totalGold){
			if(PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
				PlayerPrefs.SetString(gameObject.name,"Done");
			}
			Sound(Completed);
			taskStatus.text  = totalGold.ToString()+"/"+totalGold.ToString();
			btn.GetComponentInChildren<Text>().text = "Claim!";
			bar.fillAmount = 1;
	
			if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
				GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", true);
			}			

		}

		print(PlayerPrefs.GetString(gameObject.name) +" Gold Ach");
	}

	/// <summary>
	/// Sets up a card and refreshes it at once. A rewardType other than "cash" or "gold" still
	/// stores TypeOfReward and RewardValue but leaves the reward text and icon as they were. It
	/// writes nothing to PlayerPrefs. Because the saved state is keyed by gameObject.name, two
	/// cards with the same name share one state.
	/// </summary>
	public void setGameAchievement(string Title, string rewardType, int rewardValue, int achTarget, string achType) {
		
		TaskTitle.text = Title;
		TypeOfReward = rewardType;
		RewardValue = rewardValue;
	
		if (rewardType == "cash") {
			rewardText.text = "Cash " + rewardValue;
			RewardIcon.sprite = iconCash;

		} else if (rewardType == "gold") {
			rewardText.text = "Gold " + rewardValue;
			RewardIcon.sprite = icooGold;
		}
		
		typeOfAchievement = achType;
		
		// Only the target field for the chosen type is assigned. The others keep their earlier
		// values.
		if (typeOfAchievement.Equals("ach_cash")) {
			totalCash = achTarget;
			updateCashAch();
			
		}
			else if (typeOfAchievement.Equals("ach_gold")) {
			totalGold = achTarget;
			updateGoldAch();
		}

		else if (typeOfAchievement.Equals("ach_level")) {
			totalLevel = achTarget;
			updateLevelAch();
		}else{
			totalKill = achTarget;
			UpdateKillsAch();
		}



	}



	/// <summary>
	/// Acts on the stored state. NotDone shows an info popup. Claimed shows an info popup and
	/// clears "isClaim". Done pays the reward and marks the card Claimed. Any other stored value
	/// does nothing.
	/// </summary>
	public void ActionBtn() {

		if (PlayerPrefs.GetString(gameObject.name).Equals("NotDone")) {
			GameController gc = FindObjectOfType<GameController>();
			string message = "Complete it to claim your reward.";

			// The popup prefab comes from the GameController. Passing false to SetParent keeps the
			// prefab's local layout under the controller's transform rather than its world
			// position.
			GameObject popup = Instantiate(gc.popup);
			popup.GetComponent<PopUp>().setPopUp("In progress", message, "OK", "ok");
			popup.name = "AchievementNotDone";
			popup.gameObject.transform.SetParent(gc.gameObject.transform, false);

		} else if (PlayerPrefs.GetString(gameObject.name).Equals("Claimed")) {
			GameController gc = FindObjectOfType<GameController>();
			string message = "You have unlocked this Achievement.";

			GameObject popup = Instantiate(gc.popup);
			popup.GetComponent<PopUp>().setPopUp("Already Unlocked", message, "OK", "ok");
			popup.name = "AchievementClaimedDone";
			popup.gameObject.transform.SetParent(gc.gameObject.transform, false);

			if (GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
				GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", false);
			}

		} else if (PlayerPrefs.GetString(gameObject.name).Equals("Done")) {

			GameController gc = FindObjectOfType<GameController>();
			// The popup is created before the reward type is checked. When TypeOfReward is neither
			// "cash" nor "gold", nothing is paid and setPopUp is never called, but the card still
			// becomes Claimed below.
			GameObject popup =  Instantiate(gc.popup);

			if (TypeOfReward == "cash") {
				gc.UpdateCash(RewardValue);
				string message = "Congrats! You got " + RewardValue + " Cash Reward!";
				
				popup.GetComponent<PopUp>().setPopUp("Achievement Unlocked!", message, "CONTINUE", "ok");
			} else if (TypeOfReward == "gold") {
				gc.UpdateGold(RewardValue);
				string message = "Congrats! You got " + RewardValue + " Gold Reward!";
				
				popup.GetComponent<PopUp>().setPopUp("Achievement Unlocked!", message, "CONTINUE", "ok");


			}
			popup.name = "AchievementDone";
			popup.gameObject.transform.SetParent(gc.gameObject.transform, false);
			// Saving Claimed after paying sends a second press down the Claimed branch, so each
			// saved key pays out only once.
			PlayerPrefs.SetString(gameObject.name, "Claimed");

			if (GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim")) {
				GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim", false);
			}
				
			
			// The event is sent only on the Done-to-Claimed transition, never for the info popups.
			if(googleAnalytics != null){
				googleAnalytics.LogEvent (new EventHitBuilder()
					.SetEventCategory("Acheivements Completed")
					.SetEventAction("Completed"));
			}

			Sound(Collected);
			// This label, "Claimed!", differs from the "Claimed" that the update routines set. The
			// next refresh, or OnEnable, replaces it.
			btn.GetComponentInChildren<Text>().text = "Claimed!";

		}
	}
}
