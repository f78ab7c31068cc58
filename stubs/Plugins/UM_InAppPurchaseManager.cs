// Stand-in for the billing plugin's UM_InAppPurchaseManager and UM_PurchaseResult: no store is
// reached and every answer is unpaid. Only a test's own call to RecordBought marks a product as
// bought; nothing in the game or the example calls it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

	private readonly HashSet<string> bought = new HashSet<string>();

	public bool IsInited { get; private set; }

	public void Init() => IsInited = true;

	public bool IsProductPurchased(string productId) => bought.Contains(productId);

	/// <summary>
	/// Prints the store's answer and reports it to the listeners at once.
	/// </summary>
	public void Purchase(string productId)
	{
		UM_PurchaseResult result = new UM_PurchaseResult(bought.Contains(productId));
		Console.WriteLine("Store: " + productId + (result.isSuccess ? " bought" : " not paid"));
		OnPurchaseFlowFinishedAction?.Invoke(result);
	}

	/// <summary>
	/// For tests only: records the product as bought.
	/// </summary>
	public void RecordBought(string productId) => bought.Add(productId);
}

public class UM_PurchaseResult
{
	public UM_PurchaseResult(bool isSuccess) => this.isSuccess = isSuccess;

	public bool isSuccess { get; }
}
