using UnityEngine;

/// <summary>
/// Hides the main menu's deer model while a results screen is open and shows it again after.
/// </summary>
public class MainMenuDeerShowHide : MonoBehaviour {
	public GameObject Deer;

	public void HideDeer()
	{
		Deer.SetActive(false);
	}

	public void ShowDeer()
	{
		Deer.SetActive(true);
	}
}
