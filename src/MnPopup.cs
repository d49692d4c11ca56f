/*
 * Drives one shared popup. Each Show first hides the popup and all its buttons, then sets the
 * message's localization key. It then wires the given callbacks either to a single OK button or to
 * an accept and decline pair, and finally shows the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class MnPopup : Singleton<MnPopup> {
	public GameObject popUpMenu;
	public UILabel infoLabel;
	public UILocalize infoLocal;
	
	public UIEventTrigger okButton;
	
	public UIEventTrigger acceptButton;
	public UIEventTrigger declineButton;
	
	public void DisableAll() {
		popUpMenu.SetActive(false);
		okButton.gameObject.SetActive(false);
		acceptButton.gameObject.SetActive(false);
		declineButton.gameObject.SetActive(false);
	}
	
	public void Show(string key, List<EventDelegate> delegs = null) {
		DisableAll();
		
		infoLocal.key = key;
		
		// Assignment replaces, rather than adds to, any handlers left from an earlier Show.
		okButton.onClick = delegs;
		okButton.gameObject.SetActive(true);
		
		popUpMenu.SetActive(true);
	}
	
	public void Show(string key, List<EventDelegate> acceptDelegs, List<EventDelegate> declineDelegs) {
		DisableAll();
		
		infoLocal.key = key;
		
		acceptButton.onClick = acceptDelegs;
		declineButton.onClick = declineDelegs;
		
		acceptButton.gameObject.SetActive(true);
		declineButton.gameObject.SetActive(true);
		
		popUpMenu.SetActive(true);
	}
}
