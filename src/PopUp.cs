using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup with a title, a message and one button. The button does the action the popup was given
/// and then removes the popup; the close button only removes it.
/// </summary>
public class PopUp : MonoBehaviour {
	public Text Title;
	public Text Message;
	public Text ButtonText;
	string action;

	public void setPopUp(string title, string message, string buttonText, string action)
	{
		Title.text = title;
		Message.text = message;
		ButtonText.text = buttonText;
		this.action = action;
	}

	public void ButtonAction()
	{
		GameController GC = FindObjectOfType<GameController>();
		if (action == "quit")
		{
			Application.Quit();
		}
		else if (action == "addreward")
		{
			GC.UpdateCash(100);
		}
		else if (action == "RewardedVideo")
		{
			AllAds.Instance.RandomIncentivizedAdsShow();
		}
		else if (action == "energyLowForPlay")
		{
			GC.PurchaseEnergy();
		}
		else if (action == "energyPurchase")
		{
			if (GC.buyFromCash(100))
			{
				GC.EnergyAdd(1);
			}
		}
		else if (action == "nocash")
		{
			GC.OpenMenu("GameStore");
		}
		else if (action == "review")
		{
			FindObjectOfType<ButtonClickActions>().actionOfButton("rateus");
			PlayerPrefs.SetString("Review", "Done");
		}
		else if (action == "sens")
		{
			FindObjectOfType<GamePlayController>().setPauseStatus(false);
		}
		else if (action != "ok")
		{
			// Any other action is the name of the gun the level needs.
			UIManager UI = FindObjectOfType<UIManager>();
			GC.OpenMenu("GunStore");
			UI.GS.getDataForGun(UI.CurrentSeries, action);
		}
		Close();
	}

	public void Close()
	{
		Destroy(gameObject);
	}
}
