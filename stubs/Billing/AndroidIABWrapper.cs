// Stand-in for the Android in-app billing wrapper: a store that lists the given products and answers every purchase unpaid.
using System.Collections.Generic;
using UnityEngine;

public class AndroidIABWrapper : IStore
{
	readonly string[] productIDs;

	public event System.Action<Purchase> PurchaseSuccesfulEvent;
	public event System.Action<string> PurchaseFailedEvent;
	public event System.Action RestorePurchasesSuccesfulEvent;
#pragma warning disable 0067, 0414 // never raised: the product list is at hand through GetAvailableProducts, and a restore never fails
	public event System.Action<List<Product>> ProductListReceivedEvent;
	public event System.Action<string> ProductListRequestFailedEvent;
	public event System.Action<string> RestorePurchasesFailedEvent;
#pragma warning restore 0067, 0414

	public AndroidIABWrapper(string[] productIDs, string publicKey)
	{
		this.productIDs = productIDs ?? new string[0];
	}

	public bool CanPurchase()
	{
		return true;
	}

	/// <summary>One product per given ID, with no price.</summary>
	public Dictionary<string, Product> GetAvailableProducts()
	{
		var products = new Dictionary<string, Product>();
		foreach (string id in productIDs) products[id] = new Product(id, null);
		return products;
	}

	/// <summary>No payment can be made here, so every purchase fails.</summary>
	public void PurchaseProduct(string productID)
	{
		string message = "Purchase of " + productID + " failed: payment not completed";
		Debug.Log("AndroidIABWrapper: " + message);
		if (PurchaseFailedEvent != null) PurchaseFailedEvent(message);
	}

	/// <summary>Nothing was ever bought, so the restore succeeds with no purchase.</summary>
	public void RestorePurchases()
	{
		if (RestorePurchasesSuccesfulEvent != null) RestorePurchasesSuccesfulEvent();
	}

	/// <summary>
	/// For tests only: completes a purchase of productID as if it were paid. No start, scene or
	/// setting calls this.
	/// </summary>
	public void CompleteTestPurchase(string productID)
	{
		if (PurchaseSuccesfulEvent != null) PurchaseSuccesfulEvent(new Purchase(productID));
	}

	public void Dispose()
	{
		PurchaseSuccesfulEvent = null;
		PurchaseFailedEvent = null;
		ProductListReceivedEvent = null;
		ProductListRequestFailedEvent = null;
		RestorePurchasesSuccesfulEvent = null;
		RestorePurchasesFailedEvent = null;
	}
}
