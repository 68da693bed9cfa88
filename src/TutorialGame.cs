/*
 * Shows one tutorial step at a time by activating the entry in Steps whose name matches.
 * Completion is recorded in the Tutorial preference, so later runs skip the tutorial.
 */
using UnityEngine;

public class TutorialGame : MonoBehaviour {

	public GameObject[] Objects;
	public GameObject[] Steps;
	// Use this for initialization
	void Start () {
		if(!PlayerPrefs.HasKey("Tutorial"))
			PlayerPrefs.SetString ("Tutorial", "NotDone");
		


		// Any value other than Done, including the NotDone seed above, restarts from step_1.
		if (!PlayerPrefs.GetString("Tutorial").Equals("Done")) {
			OpenStep("step_1");
		} else {
			this.gameObject.SetActive(false);
		}
	}

	public void OpenStep(string name){
		// Reaching End marks completion before the loop runs; a name that matches no step hides
		// every step.
		if(name.Equals("End"))
		{
			PlayerPrefs.SetString("Tutorial", "Done");
		}
			

		for(int i=0;i < Steps.Length;i++){
			if(Steps[i].name.Equals(name)){
				Steps[i].SetActive(true);
			}else{
				Steps[i].SetActive(false);
			}
		}
	}

	public void setTutorial(string step, string obj){
		for(int i=0;i < Steps.Length;i++){
			if(Steps[i].name.Equals(step)){
				Steps[i].SetActive(true);
				for(int k=0;k < Objects.Length;k++){
					if(Objects[k].name.Equals(obj)){
						// Passing false keeps the object's local position, rotation and scale
						// relative to the new parent step.
						Objects[k].gameObject.transform.SetParent(Steps[i].transform,false);
					}
				}
			}else{
				Steps[i].SetActive(false);
			}
		}
	}
}
