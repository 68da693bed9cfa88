/*
 * Runs one daily-task row. The task's state is kept in PlayerPrefs under the GameObject's name as
 * "NotDone", "Done" or "Claimed", and the row's texts, fill bar, button label and a shared
 * "isClaim" bool on the animator of the object tagged "Tasks" are kept in step with that state.
 * setDailyTask sets the title, reward and target, then refreshes progress through UpdateKills,
 * which compares a per-species daily count from GameConstants with the target; setTimerStatus
 * instead starts a countdown that Update advances each frame. When progress reaches the target the
 * state goes from NotDone to Done, and ActionBtn later pays the reward, marks the task Claimed and
 * lowers the shared TotalDailyTask count.
 */
using UnityEngine;
using UnityEngine.UI;
public class DailyTaskComponent : MonoBehaviour {

	public Text rewardText;

		public Text taskStatus;
		public Image bar;
		public Button btn;
		public Text TaskTitle;

		public Sprite icooGold;
		public Sprite iconCash;
		public Image RewardIcon;
		/// <summary>
		/// Either "timer" for a countdown task or a species name that UpdateKills matches; any
		/// other value shows no kill progress.
		/// </summary>
		public string typeOfTask;
		 /// <summary>
		 /// True only while a countdown is running: setTimerStatus sets it, and Update clears it
		 /// once the task is Done, Claimed or out of time.
		 /// </summary>
		 bool isTime =false;
		/// <summary>
		/// Target count from setDailyTask, used as both the goal and the divisor of the kill
		/// progress bar.
		/// </summary>
		int totalKill =0;


		/// <summary>
		/// "cash" or "gold"; any other value leaves the reward text and icon unchanged and pays
		/// nothing in ActionBtn.
		/// </summary>
		public string typeOfReward;
		public int valueOfReward;
		
		/// <summary>
		/// Both are in seconds: timer is the time left and totalTime is the full length, and their
		/// ratio drives the bar.
		/// </summary>
		public float timer,totalTime;


		GameController GC;

	private GoogleAnalyticsV4 googleAnalytics;

	/// <summary>
	/// Stops the completion sound and button change from repeating once a kill target is reached,
	/// until the row is enabled again.
	/// </summary>
	bool isKilled =false;public AudioClip clicked,Completed,Collected;
	/// <summary>
	/// Resets the button to "In Progress" each time the row is shown, and re-arms isKilled so a
	/// finished kill task can play its completion again. The stored state is shown only after
	/// UpdateKills or Update runs.
	/// </summary>
	void OnEnable()
	{
		Text txt = btn.GetComponentInChildren<Text> ();
		txt.text ="In Progress";
				GC = FindObjectOfType (typeof(GameController)) as GameController;
		btn.interactable =true;
		isKilled =false;
	}
	// Use this for initialization
			void Start ()
			{
			googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
			}

	/// <summary>
	/// Uses the same "Sounds" preference as the settings toggle, so turning sound off there also
	/// silences the task rows.
	/// </summary>
	void Sound(AudioClip aud)
	{
		if (PlayerPrefs.GetString ("Sounds").Equals ("True")) {
					
					GetComponent<AudioSource>().PlayOneShot (aud);
					print ("Name Sound of  : " + gameObject.name);
				}

	}
	// Update is called once per frame
	void Update () {
	
				//Check if any task is in progress only then update its status;
				if (isTime) {

						//Check if task is done then update button to complete;
			if(PlayerPrefs.GetString(this.gameObject.name).Equals("Done"))
			{
				// A countdown task that is already Done, for example from an earlier session,
				// shows the claim state and stops counting.
				OnCompletedUI();
						//Enable button
						btn.interactable =true;

				//set is time to false
						isTime =false;

			}else if (PlayerPrefs.GetString(this.gameObject.name).Equals("Claimed"))
			{
				//Update task to again original task with in progress
				Text txt = btn.GetComponentInChildren<Text>();
				
				// For a Claimed task, the row shows 0:00 and a full bar and clears isClaim, so the
				// Tasks animator no longer signals a reward waiting to be claimed.
				taskStatus.text =  string.Format ("{0:0}:{1:00}", 0, 0);
				bar.fillAmount = 1f;
				txt.text = "Claimed";
				isTime =false;
				if (GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",false);
					

				
			}else{
				// Worked example: a timer of 125.4 gives minutes 2 and seconds floor(125.4 - 120)
				// = 5, shown as "2:05"; with a totalTime of 300 the bar fills to about 0.42.
				timer -= Time.deltaTime;
				
				var minutes = Mathf.FloorToInt (timer / 60);
				var seconds = Mathf.FloorToInt (timer - minutes * 60);
				taskStatus.text =  string.Format ("{0:0}:{1:00}", minutes, seconds);
				bar.fillAmount = (timer / totalTime);
				
				// Reaching zero always stops the countdown, but only a NotDone task is moved to
				// Done; any other stored value stays as it is.
				if (timer <= 0) {
					isTime =false;
				//Done
					if (PlayerPrefs.GetString(this.gameObject.name).Equals("NotDone"))
					{

						PlayerPrefs.SetString(this.gameObject.name,"Done");

						Text txt = btn.GetComponentInChildren<Text>();

						txt.text = "Claim";
						Sound(Completed);

						OnCompletedUI();
					}
					
				}
			}
						
				}
	}

	/// <summary>
	/// The bar is always filled. The label, the 0:00 text and the isClaim flag are set here only
	/// for timer tasks, because kill tasks set their own in UpdateKills.
	/// </summary>
	void OnCompletedUI()
	{
		bar.fillAmount = 1f;
		if (typeOfTask == "timer") {
			Text txt = btn.GetComponentInChildren<Text>();
			txt.text = "Claim";
			taskStatus.text =  string.Format ("{0:0}:{1:00}", 0, 0);

			// The flag is written only when it is not already true.
			if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
				GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",true);
			
			//Completed UI
		}
		
	}
	//Called when Kill updated
	public  void UpdateKills()
	{
		//Done
		if (PlayerPrefs.GetString(this.gameObject.name).Equals ("Claimed")) {
				// A claimed kill task shows target/target, for example "5/5", whatever the real
				// count is.
				taskStatus.text = totalKill.ToString () + "/" + totalKill.ToString ();

				Text txt = btn.GetComponentInChildren<Text>();
				txt.text = "Claimed";
		if (GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
			GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",false);

						bar.fillAmount = 1f;
		}
		else {


			// One branch per species; they differ only in which GameConstants daily counter they
			// read.
			if (typeOfTask.Equals ("Allosaurus")) {
					// Multiplying by 1f forces float division; for example, 3 kills of a target of
					// 5 gives 0.6 instead of the integer result 0.
					bar.fillAmount = ((GameConstants.getDailyAllosaurus () * 1f) / totalKill);
					taskStatus.text = GameConstants.getDailyAllosaurus ().ToString () + "/" + totalKill.ToString ();
					// The isKilled latch lets the sound, label and animator flag fire once per
					// enable, even if later kills call this again.
					if (GameConstants.getDailyAllosaurus () >= totalKill && isKilled ==false) {
							//Task is Over



							//Now Update it to done on UI so person can quiclmy collect rewards
							if (PlayerPrefs.GetString(this.gameObject.name).Equals("NotDone"))
							{
								PlayerPrefs.SetString(this.gameObject.name,"Done");
							}


							Sound(Completed);
							taskStatus.text = totalKill.ToString () + "/" + totalKill.ToString ();
							
							Text txt = btn.GetComponentInChildren<Text>();
							txt.text = "Claim!";
							bar.fillAmount = 1f;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",true);


						isKilled = true; 
					
					}
				} else if (typeOfTask.Equals ("T_rex")) {
					bar.fillAmount = ((GameConstants.getDailyTrex () * 1f) / totalKill);
					taskStatus.text = GameConstants.getDailyTrex ().ToString () + "/" + totalKill.ToString ();
					if (GameConstants.getDailyTrex () >= totalKill && isKilled ==false) {
							//Task is Over



							//Now Update it to done on UI so person can quiclmy collect rewards
							if (PlayerPrefs.GetString(this.gameObject.name).Equals("NotDone"))
							{
								PlayerPrefs.SetString(this.gameObject.name,"Done");
							}

						if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
							GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",true);


					Sound(Completed);

							taskStatus.text = totalKill.ToString () + "/" + totalKill.ToString ();

				
							Text txt = btn.GetComponentInChildren<Text>();
							txt.text = "Claim!";
							bar.fillAmount = 1f;
						
						
						isKilled = true;	
					}
				} else if (typeOfTask.Equals ("Compsogn")) {
					bar.fillAmount = ((GameConstants.getDailyCompsogn () * 1f) / totalKill);
					taskStatus.text = GameConstants.getDailyCompsogn ().ToString () + "/" + totalKill.ToString ();
					if (GameConstants.getDailyCompsogn () >= totalKill && isKilled ==false) {
							//Task is Over



							//Now Update it to done on UI so person can quiclmy collect rewards
							if (PlayerPrefs.GetString(this.gameObject.name).Equals("NotDone"))
							{
								PlayerPrefs.SetString(this.gameObject.name,"Done");
							}
					Sound(Completed);
							taskStatus.text = totalKill.ToString () + "/" + totalKill.ToString ();
				
							Text txt = btn.GetComponentInChildren<Text>();
							txt.text = "Claim!";
							bar.fillAmount = 1f;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",true);
						


						isKilled = true;	
					}
				} else if (typeOfTask.Equals ("Triceratops")) {
					bar.fillAmount = ((GameConstants.getDailyTriceratops () * 1f) / totalKill);
					taskStatus.text = GameConstants.getDailyTriceratops ().ToString () + "/" + totalKill.ToString ();
					if (GameConstants.getDailyTriceratops () >= totalKill && isKilled ==false) {
							//Task is Over



							//Now Update it to done on UI so person can quiclmy collect rewards
							if (PlayerPrefs.GetString(this.gameObject.name).Equals("NotDone"))
							{
								PlayerPrefs.SetString(this.gameObject.name,"Done");
							}
					Sound(Completed);
							taskStatus.text = totalKill.ToString () + "/" + totalKill.ToString ();
				
							Text txt = btn.GetComponentInChildren<Text>();
							txt.text = "Claim!";
							bar.fillAmount = 1f;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",true);
						

						isKilled = true;	
					}
				}else if (typeOfTask.Equals ("Parasaurolophus")) {
					bar.fillAmount = ((GameConstants.getDailyParasaurolophus() * 1f) / totalKill);
					taskStatus.text = GameConstants.getDailyParasaurolophus ().ToString () + "/" + totalKill.ToString ();
					if (GameConstants.getDailyParasaurolophus () >= totalKill && isKilled ==false) {
						//Task is Over
						
						
						
						//Now Update it to done on UI so person can quiclmy collect rewards
						if (PlayerPrefs.GetString(this.gameObject.name).Equals("NotDone"))
						{
							PlayerPrefs.SetString(this.gameObject.name,"Done");
						}
						Sound(Completed);
						taskStatus.text = totalKill.ToString () + "/" + totalKill.ToString ();
						
						Text txt = btn.GetComponentInChildren<Text>();
						txt.text = "Claim!";
						bar.fillAmount = 1f;

						if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
							GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",true);
						
						
						isKilled = true;	
					}
				} else if (typeOfTask.Equals ("Tirano")) {
					bar.fillAmount = ((GameConstants.getDailyTirano() * 1f) / totalKill);
					taskStatus.text = GameConstants.getDailyTirano ().ToString () + "/" + totalKill.ToString ();
					if (GameConstants.getDailyTirano () >= totalKill && isKilled ==false) {
							//Task is Over



							//Now Update it to done on UI so person can quiclmy collect rewards
							if (PlayerPrefs.GetString(this.gameObject.name).Equals("NotDone"))
							{
								PlayerPrefs.SetString(this.gameObject.name,"Done");
							}
					Sound(Completed);
							taskStatus.text = totalKill.ToString () + "/" + totalKill.ToString ();
				
							Text txt = btn.GetComponentInChildren<Text>();
							txt.text = "Claim!";
							bar.fillAmount = 1f;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",true);
						

						isKilled = true;	
					}
				} else if (typeOfTask.Equals ("Spino")) {
					bar.fillAmount = ((GameConstants.getDailySpino() * 1f) / totalKill);
					taskStatus.text = GameConstants.getDailySpino ().ToString () + "/" + totalKill.ToString ();
					if (GameConstants.getDailySpino () >= totalKill && isKilled ==false) {
							//Task is Over



							//Now Update it to done on UI so person can quiclmy collect rewards
							if (PlayerPrefs.GetString(this.gameObject.name).Equals("NotDone"))
							{
								PlayerPrefs.SetString(this.gameObject.name,"Done");
							}
					Sound(Completed);
							taskStatus.text = totalKill.ToString () + "/" + totalKill.ToString ();
				
							Text txt = btn.GetComponentInChildren<Text>();
							txt.text = "Claim!";
							bar.fillAmount = 1f;
						

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",true);
						isKilled = true;	
					}
				} else if (typeOfTask.Equals ("Carnot")) {
					bar.fillAmount = ((GameConstants.getDailyCarnot () * 1f) / totalKill);
					taskStatus.text = GameConstants.getDailyCarnot ().ToString () + "/" + totalKill.ToString ();
					if (GameConstants.getDailyCarnot () >= totalKill && isKilled ==false) {
							//Task is Over



							//Now Update it to done on UI so person can quiclmy collect rewards
							if (PlayerPrefs.GetString(this.gameObject.name).Equals("NotDone"))
							{
								PlayerPrefs.SetString(this.gameObject.name,"Done");
							}
							Sound(Completed);
							taskStatus.text = totalKill.ToString () + "/" + totalKill.ToString ();
				
							Text txt = btn.GetComponentInChildren<Text>();
							txt.text = "Claim!";
							bar.fillAmount = 1f;


				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",true);
						
						isKilled = true;	
					}
				} else if (typeOfTask.Equals ("Bronto")) {
					bar.fillAmount = ((GameConstants.getDailyBronto () * 1f) / totalKill);
					taskStatus.text = GameConstants.getDailyBronto ().ToString () + "/" + totalKill.ToString ();
					if (GameConstants.getDailyBronto () >= totalKill && isKilled ==false) {
							//Task is Over



							//Now Update it to done on UI so person can quiclmy collect rewards
							if (PlayerPrefs.GetString(this.gameObject.name).Equals("NotDone"))
							{
								PlayerPrefs.SetString(this.gameObject.name,"Done");
							}
					Sound(Completed);
							taskStatus.text = totalKill.ToString () + "/" + totalKill.ToString ();
				
							Text txt = btn.GetComponentInChildren<Text>();
							txt.text = "Claim!";
							bar.fillAmount = 1f;

				if (!GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",true);
					
						isKilled = true;	
					}
				}

		}
			
	}





	//Handling Timer
	public void setTimerStatus(float time)
	{
		// The argument is in minutes. Example: 10 gives totalTime 600; if the stored "Timer"
		// elapsed value is 150, timer starts at 450, shown as "7:30" with the bar at 0.75.
		totalTime =time * 60;
				timer =totalTime - PlayerPrefs.GetFloat ("Timer"); 
		print("Game Time : "+PlayerPrefs.GetFloat("Timer")+"  Total Time : "+totalTime);
		isTime = true;
	}


	//While loading adding text values in it
	public void setDailyTask (string Title,string rewardType, int rewardValue,int taskTarget,string taskType)
	{
		// Loads the row's display and target; the texts and icon change only for "cash" or "gold"
		// rewards.
		TaskTitle.text =Title;
		typeOfReward = rewardType;
		valueOfReward = rewardValue;
		if (rewardType == "cash") {
			rewardText.text ="Cash "+ rewardValue.ToString ();
			RewardIcon.sprite = iconCash;
		} else if (rewardType == "gold") {
			rewardText.text ="Gold "+rewardValue.ToString ();
			RewardIcon.sprite = icooGold;
		}

		totalKill = taskTarget;
		typeOfTask = taskType;

		// Refreshes progress at once, so a task whose counter already meets the target shows
		// "Claim!" as soon as it is loaded.
		UpdateKills ();

	}

	

	/// <summary>
	/// Acts on the stored state: NotDone shows a "still in progress" popup, Claimed shows an
	/// "already claimed" popup, and Done pays the reward and marks the task Claimed.
	/// </summary>
	public void ActionBtn()
	{
		Sound (clicked);

        print(PlayerPrefs.GetInt("TotalDailyTask"));
        var taskState = PlayerPrefs.GetString(this.gameObject.name);
        if (taskState.Equals ("NotDone")) {

						GameController GC = FindObjectOfType (typeof(GameController)) as GameController;
				
						GameObject popup = Instantiate (GC.popup);

				popup.name = "TaskNotDone";
				
						popup.GetComponent<PopUp> ().setPopUp ("Task is in progress!", "Complete it to claim your reward.", "OK", "ok");
				
						popup.gameObject.transform.SetParent (GC.gameObject.transform, false);
				
				} else if (taskState.Equals ("Claimed")) {
			GameController GC = FindObjectOfType (typeof(GameController)) as GameController;
			
			GameObject popup = Instantiate (GC.popup);

			// When no daily tasks remain, the popup adds a line telling the player to come back
			// tomorrow.
			if (PlayerPrefs.GetInt("TotalDailyTask") <= 0)
				popup.GetComponent<PopUp> ().setPopUp ("Already Claimed", "You have claimed this reward \n already Come back tomorrow for more", "OK", "ok");
				else
				popup.GetComponent<PopUp> ().setPopUp ("Already Claimed", "You have claimed this reward", "OK", "ok");

				popup.name = "TaskClaimedDone";
			
			popup.gameObject.transform.SetParent (GC.gameObject.transform, false);
			print ("Total daily tasks : _ "+PlayerPrefs.GetString("DailyTaskAll")+" _ "+PlayerPrefs.GetInt("TotalDailyTask").ToString());
				}
				
		else if (taskState.Equals ("Done")) {
						//Add rewards and set it to claim in player prefs we have task name to refer;
			GameController GC = FindObjectOfType (typeof(GameController)) as GameController;
			
			GameObject popup = Instantiate (GC.popup);


						  // The reward goes to the player's balance through GameController before
						  // the popup reports it.
						  if (typeOfReward == "cash" ) {
								GC.UpdateCash (valueOfReward);
				string popUpText = "Congrats! You got " + valueOfReward.ToString () + " Cash Reward!";
				
				popup.GetComponent<PopUp> ().setPopUp ("Task Completed!", popUpText, "CONTINUE", "ok");
							
							} else if (typeOfReward == "gold") {
								GC.UpdateGold (valueOfReward);
				string popUpText = "Congrats! You got " + valueOfReward.ToString () + " Gold Reward!";
				
				popup.GetComponent<PopUp> ().setPopUp ("Task Completed!", popUpText, "CONTINUE", "ok");
							
							}
			popup.name = "TaskDone";
			
			popup.gameObject.transform.SetParent (GC.gameObject.transform, false);

						Sound (Collected);


				// Clears the shared isClaim flag once this reward has been collected.
				if (GameObject.FindWithTag("Tasks").GetComponent<Animator>().GetBool("isClaim"))
					GameObject.FindWithTag("Tasks").GetComponent<Animator>().SetBool("isClaim",false);
						
						//On collection set player prefs task as claimed to maintain state
						Text txt = btn.GetComponentInChildren<Text>();
						txt.text = "Claimed!";
			//Mark that in playerprefs
			PlayerPrefs.SetString(this.gameObject.name,"Claimed");
			// The state is saved as Claimed before the count is lowered, so a second press reaches
			// the Claimed branch and cannot pay again. Example: a count of 3 becomes 2.
			PlayerPrefs.SetInt("TotalDailyTask",PlayerPrefs.GetInt("TotalDailyTask")-1);

			// When the last task is claimed, for example the count going from 1 to 0, DailyTaskAll
			// is set to "Done" and a completion event is logged if an analytics object was found.
			if (PlayerPrefs.GetInt("TotalDailyTask")<=0)
			{
				PlayerPrefs.SetString("DailyTaskAll","Done");
				if (googleAnalytics!=null) {
					googleAnalytics.LogEvent (new EventHitBuilder()
				                          .SetEventCategory(PlayerPrefs.GetString("Day")+"  Task Completed")
				                          .SetEventAction("Completed"));
				}
				// Resets the count to exactly 0, so a value that went below zero, such as -1, is
				// stored as 0.
				PlayerPrefs.SetInt("TotalDailyTask",0);
			}


			print ("Total daily tasks : _ "+PlayerPrefs.GetString("DailyTaskAll")+" _ "+PlayerPrefs.GetInt("TotalDailyTask").ToString());

		}
	}

}
