/*
 * Connects in-app billing through UM_InAppPurchaseManager and reports purchase and restore
 * outcomes by running EventDelegate lists. Each request subscribes a handler just before calling
 * the manager, and the handler unsubscribes itself on the first result, so each request gets one
 * callback. If billing is not initialized at purchase time, PurchaseItem only re-runs Setup and
 * the purchase has to be requested again.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.Common.Models;

public class MnPurchase : Singleton<MnPurchase>	{

	public static bool isAmazon = false;

	public List<EventDelegate> onSuccess = new List<EventDelegate>();
	public List<EventDelegate> onFail = new List<EventDelegate>();
	public List<EventDelegate> onRestoreSuccess = new List<EventDelegate>();
	public List<EventDelegate> onRestoreFail = new List<EventDelegate>();



	void Awake() {
		base.Awake();
		Setup();	
	}

	void Setup() {

		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
	}

	//--------------------------------------
	//  Events
	//--------------------------------------


	private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {
		// Unsubscribing here lets a later Setup call subscribe again without stacking handlers.
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;

		if(result.isSuccess) {
			MnDebug.ins.Log("OnBillingConnectFinishedAction True");
		}
		else {
			MnDebug.ins.Log("OnBillingConnectFinishedAction False");
		}
	}

	public void PurchaseItem(string product) {
		if (SA_Singleton<UM_InAppPurchaseManager>.instance.IsInited) {	
			MnDebug.ins.Log("PurchaseItem: " + product);
			// Subscribed per purchase and removed in the handler, so overlapping purchases would
			// share one result.
			UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
			SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase(product);
		}
		else {
			MnDebug.ins.Log("Init");
			Setup();
		}
	}
	
	void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;

		if(result.isSuccess) {
			// The lists are not told which product finished; the id appears only in the log below.
			EventDelegate.Execute(onSuccess);
		}
		else {
			EventDelegate.Execute(onFail);
		}

		MnDebug.ins.Log("Product " + result.product.id + result.isSuccess);
	}

	public void RestorePuchases() {
		// Same one-shot pattern as purchases: subscribe here, unsubscribe in the handler.
		UM_InAppPurchaseManager.OnPurchasesRestoreFinishedAction += OnPurchasesRestoreFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.instance.RestorePurchases ();
	}


	private void OnPurchasesRestoreFinishedAction(UM_BaseResult result) {
		UM_InAppPurchaseManager.OnPurchasesRestoreFinishedAction -= OnPurchasesRestoreFinishedAction;

		if(result.IsSucceeded) {
			EventDelegate.Execute(onRestoreSuccess);
		}
		else {
			EventDelegate.Execute(onRestoreFail);
		}
	}

}
