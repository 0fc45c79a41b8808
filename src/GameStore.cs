/*
 * Wraps an in-app store behind the IStore interface and turns purchases of locked content packs
 * into unlocks in LevelManager. Start builds one product ID per locked content pack, creates the
 * Android billing wrapper with those IDs, and forwards each store event to this class's own
 * events. A successful purchase unlocks the pack before listeners are notified. OnDisable
 * unsubscribes and disposes the wrapped store.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStore : MonoBehaviour, System.IDisposable, IStore
{
	private const string ContentPackProductIDPrefix = "contentpack";
	private const string UnsupportedPlatform = "In-App Store not supported on this build or platform";

	/// <summary>
	/// Null until Start runs; CanPurchase then returns false and the other store calls throw.
	/// </summary>
	private IStore store;

	public event System.Action<Purchase> PurchaseSuccesfulEvent;
	public event System.Action<string> PurchaseFailedEvent;
	public event System.Action<List<Product>> ProductListReceivedEvent;
	public event System.Action<string> ProductListRequestFailedEvent;
	public event System.Action RestorePurchasesSuccesfulEvent;
	public event System.Action<string> RestorePurchasesFailedEvent;

	/// <summary>
	/// Last GameStore to wake replaces any earlier one, after an error is logged.
	/// </summary>
	private static GameStore instance;

	public static GameStore Instance { get { return instance; } }

	void Awake()
	{
		if (instance != null)
		{
			Debug.LogError("Multiple GameStores present in the scene!", this);
		}
		instance = this;
	}

	void Start()
	{
		// Reads LevelManager.Instance, so LevelManager's instance must exist by this Start.
		var productIDs = GatherProductIDs();
		store = new AndroidIABWrapper(productIDs, ComputePublicKey());

		if (store != null)
		{
			store.ProductListReceivedEvent += ProductListReceivedEventHandler;
			store.ProductListRequestFailedEvent += ProductListRequestFailedEventHandler;
			store.PurchaseSuccesfulEvent += PurchaseSuccesfulEventHandler;
			store.PurchaseFailedEvent += PurchaseFailedEventHandler;
			store.RestorePurchasesSuccesfulEvent += RestorePurchasesSuccesfulEventHandler;
			store.RestorePurchasesFailedEvent += RestorePurchasesFailedEventHandler;
		}
	}

	void OnDisable()
	{
		Dispose();
	}

	/// <summary>
	/// '_' joins the prefix and pack name, and HandlePurchase splits on it.
	/// </summary>
	private char GetSeparator()
	{
		return '_';
	}

	/// <summary>
	/// Same format GatherProductIDs registers, e.g. a pack named Pack1 gives "contentpack_Pack1".
	/// </summary>
	public string GetProductID(ContentPack pack)
	{
		return ContentPackProductIDPrefix + GetSeparator() + pack.name;
	}

	private string[] GatherProductIDs()
	{
		var productIDs = new List<string>();

		var contentPacks = LevelManager.Instance.content;
		foreach (ContentPack pack in contentPacks)
		{
			// Only packs locked at startup become purchasable products.
			if (pack.IsLocked)
			{
				string productID = ContentPackProductIDPrefix + GetSeparator() + pack.name;
				productIDs.Add(productID);

				Debug.Log("Product: " + productID);
			}
		}
		return productIDs.ToArray();
	}

	private void HandlePurchase(string productID)
	{
		// Split the productID;
		var splitProductID = productID.Split(GetSeparator());

		// "contentpack_Pack1" splits into "contentpack" and "Pack1", so Pack1 is unlocked; IDs
		// with another first part are ignored.
		if (splitProductID[0].Equals(ContentPackProductIDPrefix))
		{
			// The second string in the array indicates the content pack name
			string packName = splitProductID[1];
			LevelManager.Instance.SetContentPackLockedState(packName, false);
		}
	}

	public bool CanPurchase()
	{
		if (store != null) return store.CanPurchase();
		else return false;
	}

	/// <summary>
	/// Throws instead of returning an empty result when no store exists.
	/// </summary>
	public Dictionary<string, Product> GetAvailableProducts() { if (store != null) return store.GetAvailableProducts(); else throw new System.Exception(UnsupportedPlatform); }

	public void PurchaseProduct(string productID)
	{
		if (store != null) store.PurchaseProduct(productID);	else throw new System.Exception(UnsupportedPlatform);
	}

	public void RestorePurchases()
	{
		if (store != null) store.RestorePurchases(); else throw new System.Exception(UnsupportedPlatform);
	}

	/// <summary>
	/// Reached from OnDisable; unsubscribes every handler added in Start before disposing the
	/// wrapped store.
	/// </summary>
	public void Dispose() {
		if (store != null) {
			store.ProductListReceivedEvent -= ProductListReceivedEventHandler;
			store.ProductListRequestFailedEvent -= ProductListRequestFailedEventHandler;
			store.PurchaseSuccesfulEvent -= PurchaseSuccesfulEventHandler;
			store.PurchaseFailedEvent -= PurchaseFailedEventHandler;
			store.RestorePurchasesSuccesfulEvent -= RestorePurchasesSuccesfulEventHandler;
			store.RestorePurchasesFailedEvent -= RestorePurchasesFailedEventHandler;
			store.Dispose();
		}
	}

	private void RestorePurchasesFailedEventHandler(string error) {
		if (RestorePurchasesFailedEvent != null) RestorePurchasesFailedEvent(error);
	}

	private void RestorePurchasesSuccesfulEventHandler() {
		if (RestorePurchasesSuccesfulEvent != null) RestorePurchasesSuccesfulEvent();
	}

	private void PurchaseFailedEventHandler(string error) {
		if (PurchaseFailedEvent != null) PurchaseFailedEvent(error);
	}

	/// <summary>
	/// The pack is unlocked first, so PurchaseSuccesfulEvent listeners already see it unlocked.
	/// </summary>
	private void PurchaseSuccesfulEventHandler(Purchase purchase) {
		HandlePurchase(purchase.productID);
		if (PurchaseSuccesfulEvent != null) PurchaseSuccesfulEvent(purchase);
	}

	private void ProductListRequestFailedEventHandler(string error) {
		if (ProductListRequestFailedEvent != null) ProductListRequestFailedEvent(error);
	}

	private void ProductListReceivedEventHandler(List<Product> products) {
		if (ProductListReceivedEvent != null) ProductListReceivedEvent(products);
	}

	/// <summary>
	/// Returns the string passed to AndroidIABWrapper as its key, made by joining three parts, with
	/// each '*' in the middle part replaced by '/'.
	/// </summary>
	public string ComputePublicKey()
	{
		string encoded = "GOOGLE_PLAY_LICENSE_KEY_PART1";
		string tail = "GOOGLE_PLAY_LICENSE_KEY_PART2*";
		string EncodedKey = encoded + tail.Replace('*', '/') + "GOOGLE_PLAY_LICENSE_KEY_PART3";

		return EncodedKey;
	}
}

/// <summary>
/// A product ID with its price as text, passed to ProductListReceivedEvent listeners.
/// </summary>
public class Product
{
	public readonly string productID;
	public readonly string purchasePrice;

	public Product(string productID, string purchasePrice)
	{
		this.productID = productID;
		this.purchasePrice = purchasePrice;
	}
}
