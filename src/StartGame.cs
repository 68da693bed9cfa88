using UnityEngine;
using UnityEngine.UI;

public class StartGame : MonoBehaviour {

	public Image Bar;
	AsyncOperation op;
	// Use this for initialization
	void Start () {
		op = Application.LoadLevelAsync("Main");

	}
	
	// Update is called once per frame
	void Update () {
		// The bar follows load progress from 0 to 1 and stops updating once loading is done.
		if(!op.isDone) {
			Bar.fillAmount = op.progress;
		}
	}
}
