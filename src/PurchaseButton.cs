/*
 * Store button for a single product id. OnEnable shows the localized price. OnClick shows a
 * waiting popup, installs this button's own success and failure callbacks on MnPurchase, and
 * starts the purchase. A success with a positive reward adds money and animates a counting label.
 * A success with no reward runs the onSuccess delegates. The okButton delegates run when the
 * result popup is dismissed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchaseButton : MonoBehaviour 
{
	public	string		id;
  public  int         reward;
	
  public  List<EventDelegate>  okButton;
	public	List<EventDelegate>  onSuccess;

  public  UILabel      priceLabel;
	
	void OnEnable()
  {
    priceLabel.text  = UM_InAppPurchaseManager.Instance.GetProductById(id).LocalizedPrice;
  }
  
  public	void OnClick()
	{	
		Singleton<MnPopup>.ins.Show("waiting");
    
    // Replacing the lists rather than adding to them sends the result only to the button clicked
    // last.
    Singleton<MnPurchase>.ins.onSuccess.Clear();
    List<EventDelegate> onSuccessCB = new List<EventDelegate>();
    EventDelegate.Set(onSuccessCB, delegate()
    {
        OnSuccess();
    });
    Singleton<MnPurchase>.ins.onSuccess = onSuccessCB;

    Singleton<MnPurchase>.ins.onFail.Clear();
    List<EventDelegate> onFailCB = new List<EventDelegate>();
    EventDelegate.Set(onFailCB, delegate()
    {
      OnFail();
    });
    Singleton<MnPurchase>.ins.onFail = onFailCB;
    
		Singleton<MnPurchase>.ins.PurchaseItem(id);
  }

  public  void OnSuccess()
  {
    if(reward > 0)
    {
      // The full reward is credited before the animation, so the counter is display only.
      Singleton<MnPlayer>.ins.AddMoney(reward, false);
		
      List<EventDelegate> fb = new List<EventDelegate>();
      EventDelegate.Set(fb, delegate()
      {
        EventDelegate.Execute(okButton);
        // Stops the coin sound if the player dismisses the popup before the count finishes.
        Singleton<MnSound>.ins.coinLoop.Stop();
      });
      Singleton<MnPopup>.ins.Show("SUCCESS", fb);
      StartCoroutine(RewardCounter());
    }
    else
    {
      EventDelegate.Execute(onSuccess);
      List<EventDelegate> fb      = new List<EventDelegate>();
      EventDelegate.Set(fb, delegate()
      {
        EventDelegate.Execute(okButton);
      });
      Singleton<MnPopup>.ins.Show("All Motors Unlocked!", fb);
    }
  }

  public  void OnFail()
  {
    List<EventDelegate> fb = new List<EventDelegate>();
    EventDelegate.Set(fb, delegate()
    {
      EventDelegate.Execute(okButton);
    });
 
    Singleton<MnPopup>.ins.Show("CANCELED", fb);
  }

  IEnumerator RewardCounter()
  {
    Singleton<MnSound>.ins.coinLoop.Play();
    float timer = 0;
    
    float count = 0;
    while(timer < 2.5f)
    {
      // Unscaled time keeps the count moving even when timeScale is 0.
      timer            += Time.unscaledDeltaTime;
      // Interpolates linearly over 2.5 seconds. For example, a reward of 1000 shows +$500 at 1.25
      // seconds.
      count             = Mathf.Lerp(0, reward, timer/2.5f);
      Singleton<MnPopup>.ins.infoLabel.text =  "+$" + count.ToString("F0");
      yield return new WaitForEndOfFrame();
    }
    // The loop's last frame can still show a value short of the reward, so the exact amount is
    // written afterwards.
    Singleton<MnPopup>.ins.infoLabel.text =  "+$" + reward.ToString("F0");
    Singleton<MnSound>.ins.coinLoop.Stop();
    yield return null;
  }

}
