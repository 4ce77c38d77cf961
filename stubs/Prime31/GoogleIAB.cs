// Stand-in for Prime31's Google In-App Billing plugin calls: prints each call and answers through GoogleIABManager's events. Nothing is paid unless the host pays.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	static bool payNextPurchase;
	static HashSet<string> owned = new HashSet<string>();

	static GoogleIAB()
	{
		Engine.Resetting += () =>
		{
			payNextPurchase = false;
			owned.Clear();
		};
	}

	/// <summary>
	/// Host: the next purchaseProduct succeeds, once, as if the player paid.
	/// </summary>
	public static void PayNextPurchase()
	{
		payNextPurchase = true;
	}

	public static void enableLogging(bool shouldEnable)
	{
		Engine.Print("[billing] enableLogging " + shouldEnable);
	}

	public static void init(string publicKey)
	{
		Engine.Print("[billing] init");
		GoogleIABManager.RaiseBillingSupported();
	}

	/// <summary>
	/// Answers with a product for each sku and the owned ones among them as purchases.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		Engine.Print("[billing] queryInventory " + string.Join(", ", skus ?? new string[0]));

		List<GooglePurchase> purchases = new List<GooglePurchase>();
		List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();
		if (skus != null)
		{
			foreach (string sku in skus)
			{
				products.Add(new GoogleSkuInfo(sku, sku, "Product " + sku, "$0.99"));
				if (owned.Contains(sku))
				{
					purchases.Add(new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased));
				}
			}
		}

		GoogleIABManager.RaiseQueryInventorySucceeded(purchases, products);
	}

	public static void purchaseProduct(string sku)
	{
		Engine.Print("[billing] purchaseProduct " + sku);

		if (!payNextPurchase)
		{
			GoogleIABManager.RaisePurchaseFailed("Purchase not paid: " + sku, 1);
			return;
		}

		payNextPurchase = false;
		owned.Add(sku);
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased));
	}

	public static void consumeProduct(string sku)
	{
		Engine.Print("[billing] consumeProduct " + sku);

		if (sku == null || !owned.Remove(sku))
		{
			GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
			return;
		}

		GoogleIABManager.RaiseConsumePurchaseSucceeded(new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased));
	}
}
