using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gun store menu: shows one gun of a series from GameDataReader.AllGuns and sells it. A bought
/// gun unlocks its series and becomes the series' current gun.
/// </summary>
public class GunStore : MonoBehaviour {
	public Text GunName, Price, Clip, Accuracy, Damage, Range;
	string series;
	GameDataReader.MyGuns gun;

	/// <summary>
	/// Looks the gun up in the store whose Name is the series; with no match nothing changes.
	/// </summary>
	public void getDataForGun(string series, string gunName)
	{
		GameDataReader GameData = FindObjectOfType<GameDataReader>();
		foreach (GameDataReader.GunStore store in GameData.AllGuns)
		{
			if (store.Name.Equals(series))
			{
				foreach (GameDataReader.MyGuns myGun in store.listOfGuns)
				{
					if (myGun.Name.Equals(gunName))
					{
						this.series = series;
						gun = myGun;
						GunName.text = gun.Name;
						Price.text = gun.Price.ToString() + " " + gun.PriceType;
						Clip.text = gun.Clip.ToString();
						Accuracy.text = gun.Accuracy.ToString();
						Damage.text = gun.Damage.ToString();
						Range.text = gun.Range.ToString();
					}
				}
			}
		}
	}

	public void BuyGun()
	{
		// Opened from the main menu no gun is shown, and there is nothing to buy.
		if (gun == null)
			return;
		GameController GC = FindObjectOfType<GameController>();
		bool paid;
		if (gun.PriceType == "gold")
		{
			paid = GC.buyFromGold(gun.Price);
		}
		else
		{
			paid = GC.buyFromCash(gun.Price);
		}

		if (paid)
		{
			PlayerPrefs.SetString(series + "_Gun", "Unlocked");
			PlayerPrefs.SetString(series + "_CurrentGunName", gun.Name);
		}
		else
		{
			GameObject PopUpNew = Instantiate(GC.popup);
			string money = gun.PriceType == "gold" ? "Gold" : "Cash";
			PopUpNew.name = "NotEnough" + money;
			PopUpNew.GetComponent<PopUp>().setPopUp("Insufficient " + money, "Do you want to purchase " + money + " Packs?", "Store", "nocash");
			PopUpNew.gameObject.transform.SetParent(GC.gameObject.transform, false);
		}
	}
}
