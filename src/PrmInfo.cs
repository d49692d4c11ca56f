/*
 * Shows one premium tier offer: its price, a lock for tiers at or below the player's current tier,
 * and a marker on the current tier. TryBuy pays in-game money, sets the tier with a 30-day expiry,
 * and refreshes the menu.
 */
using UnityEngine;

public class PrmInfo : MonoBehaviour 
{
	public	int			prem;
	public	int			price;
	
	public 	UILabel		priceLabel;
	public 	UILabel		infoLabel;
	public 	GameObject	lockSprite;
  public  GameObject  currentText;

	void Awake()
	{
		priceLabel.text		= "$" + price;
	}
  
	void OnEnable()
	{
		if(Singleton<MnPlayer>.ins.playerSave.premium >= prem)
    {
			lockSprite.SetActive(true);
		}
    
		currentText.SetActive(false);
    
		if(Singleton<MnPlayer>.ins.playerSave.premium == prem)
    {
			currentText.SetActive(true);
		}
	}

	public	void TryBuy()
	{
		// AddMoney's result decides the purchase; if it fails, the panel still closes and
		// refreshes.
		if(Singleton<MnPlayer>.ins.AddMoney(-price, false))
    {
			Singleton<MnPlayer>.ins.playerSave.premium	= prem;
      System.DateTime dateT = UnbiasedTime.Instance.Now().AddDays(30);
			Singleton<MnPlayer>.ins.playerSave.pTime	= dateT.ToBinary();
			Singleton<MnPlayer>.ins.Save();
			Singleton<MnMainMenu>.ins.CheckDaily();
		}
		Singleton<MnMainMenu>.ins.premPanel.SetActive(false);
		Singleton<MnMainMenu>.ins.UpdateAll();
    // Run again so the lock and the current-tier marker reflect the new tier.
    OnEnable();
	}
}
