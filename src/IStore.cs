using System.Collections.Generic;

/// <summary>
/// An in-app store: lists products, buys and restores them, and reports the outcome through its
/// events.
/// </summary>
public interface IStore : System.IDisposable
{
	event System.Action<Purchase> PurchaseSuccesfulEvent;
	event System.Action<string> PurchaseFailedEvent;
	event System.Action<List<Product>> ProductListReceivedEvent;
	event System.Action<string> ProductListRequestFailedEvent;
	event System.Action RestorePurchasesSuccesfulEvent;
	event System.Action<string> RestorePurchasesFailedEvent;

	bool CanPurchase();
	Dictionary<string, Product> GetAvailableProducts();
	void PurchaseProduct(string productID);
	void RestorePurchases();
}

public class Purchase
{
	public readonly string productID;

	public Purchase(string productID)
	{
		this.productID = productID;
	}
}
