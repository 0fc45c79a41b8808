using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one content pack for sale: its title, description, splash and price. Buying and restoring
/// go through GameStore, which unlocks the pack; this menu only shows the outcome.
/// </summary>
public class StoreMenu : MonoBehaviour
{
	const string purchaseSuccesfulFormat = "Purchased {0}";
	const string purchaseFailedFormat = "Purchase failed: {0}";
	const string restoreSuccesfulText = "Purchases restored";
	const string restoreFailedFormat = "Restore failed: {0}";
	const string storeUnavailableText = "The store is not available";

	public LevelGroupMenu levelGroupMenu;

	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UILabel priceLabel;
	public UILabel statusLabel;

	public UIButton buyButton;
	public UIButton restoreButton;
	public UIButton backButton;

	// In GUI pixels.
	public Rect splashArea;

	ContentPack pack;

	// The store the handlers were added to, so they are removed from the same one.
	GameStore store;

	void Awake()
	{
		UIEventListener.Get(buyButton.gameObject).onClick = OnBuy;
		UIEventListener.Get(restoreButton.gameObject).onClick = OnRestore;
		UIEventListener.Get(backButton.gameObject).onClick = OnBack;
	}

	void OnEnable()
	{
		store = GameStore.Instance;

		if (store != null)
		{
			store.PurchaseSuccesfulEvent += OnPurchaseSuccesful;
			store.PurchaseFailedEvent += OnPurchaseFailed;
			store.RestorePurchasesSuccesfulEvent += OnRestorePurchasesSuccesful;
			store.RestorePurchasesFailedEvent += OnRestorePurchasesFailed;
		}
	}

	void OnDisable()
	{
		if (store != null)
		{
			store.PurchaseSuccesfulEvent -= OnPurchaseSuccesful;
			store.PurchaseFailedEvent -= OnPurchaseFailed;
			store.RestorePurchasesSuccesfulEvent -= OnRestorePurchasesSuccesful;
			store.RestorePurchasesFailedEvent -= OnRestorePurchasesFailed;
			store = null;
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack(gameObject);
		}
	}

	public void Enable(ContentPack pack)
	{
		this.pack = pack;

		NGUITools.SetActive(gameObject, true);

		titleLabel.text = pack.title;
		descriptionLabel.text = pack.description;
		priceLabel.text = GetPrice(pack);
		statusLabel.text = string.Empty;
	}

	/// <summary>
	/// Shows the pack that sells the collection: its buy link, else its first locked pack, else
	/// its first pack.
	/// </summary>
	public void Enable(LevelCollection levels)
	{
		ContentPack pack = levels.linkBuy;

		if (pack == null)
		{
			foreach (ContentPack candidate in levels.packs)
			{
				if (candidate.IsLocked)
				{
					pack = candidate;
					break;
				}
			}
		}

		if (pack == null && levels.packs.Count > 0)
		{
			pack = levels.packs[0];
		}

		Enable(pack);
	}

	/// <summary>
	/// The price the store offers for the pack, or empty when it offers none.
	/// </summary>
	static string GetPrice(ContentPack pack)
	{
		GameStore gameStore = GameStore.Instance;

		if (gameStore == null || !gameStore.CanPurchase())
		{
			return string.Empty;
		}

		Dictionary<string, Product> products = gameStore.GetAvailableProducts();
		Product product;

		if (products == null || !products.TryGetValue(gameStore.GetProductID(pack), out product) || product.purchasePrice == null)
		{
			return string.Empty;
		}

		return product.purchasePrice;
	}

	void OnGUI()
	{
		if (pack != null && pack.storeSplash != null)
		{
			GUI.DrawTexture(splashArea, pack.storeSplash);
		}
	}

	void OnBuy(GameObject obj)
	{
		if (StoreAvailable())
		{
			GameStore.Instance.PurchaseProduct(GameStore.Instance.GetProductID(pack));
		}
	}

	void OnRestore(GameObject obj)
	{
		if (StoreAvailable())
		{
			GameStore.Instance.RestorePurchases();
		}
	}

	/// <summary>
	/// Plays the confirm sound and clears the status; without a store that can sell, says so.
	/// </summary>
	bool StoreAvailable()
	{
		PlaySound("Confirm");
		statusLabel.text = string.Empty;

		if (GameStore.Instance == null || !GameStore.Instance.CanPurchase())
		{
			statusLabel.text = storeUnavailableText;
			return false;
		}
		return true;
	}

	void OnBack(GameObject obj)
	{
		PlaySound("Cancel");

		levelGroupMenu.Enable();
		NGUITools.SetActive(gameObject, false);
	}

	void OnCancel()
	{
		OnBack(gameObject);
	}

	void OnPurchaseSuccesful(Purchase purchase)
	{
		statusLabel.text = string.Format(purchaseSuccesfulFormat, purchase.productID);
	}

	void OnPurchaseFailed(string error)
	{
		statusLabel.text = string.Format(purchaseFailedFormat, error);
	}

	void OnRestorePurchasesSuccesful()
	{
		statusLabel.text = restoreSuccesfulText;
	}

	void OnRestorePurchasesFailed(string error)
	{
		statusLabel.text = string.Format(restoreFailedFormat, error);
	}

	static void PlaySound(string soundName)
	{
		if (SFXManager.Instance != null)
		{
			SFXManager.Instance.PlayOneTime(soundName);
		}
	}
}
