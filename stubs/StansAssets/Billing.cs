// Stand-in for Ultimate Mobile's in-app billing: connects, and answers every purchase (a frame later) unpaid unless a test marks the product paid.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

public class UM_BaseResult
{
	public bool IsSucceeded;
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppProduct
{
	public string id;
	public string LocalizedPrice = "";
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
	public static event Action<UM_BaseResult> OnPurchasesRestoreFinishedAction;

	HashSet<string> paid = new HashSet<string>();
	public bool IsInited;

	public void Init()
	{
		IsInited = true;
		OnBillingConnectFinishedAction?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
	}

	/// <summary>For a test alone: the store will report this product as bought.</summary>
	public void MarkPaid(string productId) { paid.Add(productId); }

	public UM_InAppProduct GetProductById(string id) { return new UM_InAppProduct { id = id }; }

	public void Purchase(string productId)
	{
		UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = paid.Contains(productId), product = GetProductById(productId) };
		Engine.Later(() => OnPurchaseFlowFinishedAction?.Invoke(result));
	}

	public void RestorePurchases() { Engine.Later(() => OnPurchasesRestoreFinishedAction?.Invoke(new UM_BaseResult { IsSucceeded = true })); }

	public bool IsProductPurchased(string productId) { return paid.Contains(productId); }
}
