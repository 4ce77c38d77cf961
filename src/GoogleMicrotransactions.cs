/*
 * Implements Microtransactions on top of the GoogleIAB plugin, turning its global events into
 * per-call callbacks. Initialize subscribes the handlers and starts billing setup, and every
 * request fails at once until the billing-supported event sets initialized. Pending purchase and
 * consume callbacks are kept in dictionaries keyed by Google product id and matched when the
 * plugin reports back, while a product query keeps one pending callback. Failure events carry no
 * product id, so they fail every pending call of their kind.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Microtransactions using Google in-app billing
/// </summary>
public class GoogleMicrotransactions : Microtransactions
{
	/// <summary>
	/// Passed to GoogleIAB.init when Initialize runs, so it must be set before then.
	/// </summary>
	public string publicKey;

	private bool initialized;
	/// <summary>
	/// Only one product query can be pending; a second request replaces the first callback, which
	/// then never fires.
	/// </summary>
	private Action<ProductDataResult> requestProductResult;
	/// <summary>
	/// Pending purchase callbacks by product id; a second purchase of the same id replaces the
	/// earlier callback.
	/// </summary>
	private Dictionary<string, Action<BuyProductResult>> buyResults = new Dictionary<string, Action<BuyProductResult>>();
	private Dictionary<string, Action<BuyProductResult>> consumeResults = new Dictionary<string, Action<BuyProductResult>>();

	public override void Initialize()
	{
		base.Initialize();
		initialized = false;

		if (Debug.isDebugBuild || Application.isEditor)
		{
			GoogleIAB.enableLogging(true);
		}
		else
		{
			GoogleIAB.enableLogging(false);
		}

		// Handlers are subscribed before init so the billing-supported result is caught; each call
		// to Initialize adds them again.
		GoogleIABManager.billingSupportedEvent += OnBillingSupported;
		GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
		GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
		GoogleIAB.init(publicKey);
	}

	private void OnBillingSupported()
	{
		DebugIf.Log("Google IAP engedélyezett");
		initialized = true;
	}

	private void OnBillingNotSupported(string error)
	{
		DebugIf.Log("Google IAP nem engedélyezett: " + error);
		initialized = false;
	}

	public override void RequestProductData(string[] productNames, Action<Microtransactions.ProductDataResult> result)
	{
		DebugIf.Log("Google IAP RequestProductData: " + productNames);

		if (!initialized)
		{
			// Fails synchronously through the callback instead of sending the query.
			result(new ProductDataResult(false, "Plugin not initialized", null));
			return;
		}

		requestProductResult = result;
		// Names are mapped to Google product ids before querying.
		string[] productIds = GetProductIds(productNames);

		foreach(string s in productIds)
		{
			DebugIf.Log(s);
		}

		GoogleIAB.queryInventory(productIds);
	}

	private void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
	{
		DebugIf.Log("== OnQueryInventorySucceeded ==");
		foreach (var purchase in purchases)
		{
			DebugIf.Log("    " + purchase);
		}

		if (requestProductResult != null)
		{
			// Parse products
			List<ProductData> productData = new List<ProductData>(products.Count);
			foreach(GoogleSkuInfo productInfo in products)
			{
				productData.Add(new GoogleProductData(productInfo));
			}

			requestProductResult(new ProductDataResult(true, null, productData));
		}
		// Cleared in both the success and the failure handler, so each request is answered once.
		requestProductResult = null;
	}

	private void OnQueryInventoryFailed(string error)
	{
		DebugIf.Log("OnQueryInventoryFailed: " + error);
		if (requestProductResult != null)
		{
			requestProductResult(new ProductDataResult(false, error, null));
		}
		requestProductResult = null;
	}

    // Consumes any previous purchase of the product before buying it
	public override void BuyProduct (string productName, bool autoConsume, Action<BuyProductResult> result)
	{
		// Without a callback nothing is attempted, since the outcome could not be reported.
		if (result == null)
        {
			return;
        }

		if (!initialized)
		{
			result(new BuyProductResult(false, "Plugin not initialized"));
			return;
		}

        if (!autoConsume)
        {
            BuyProduct(productName, result);
            return;
        }

        DebugIf.Log("IAP Request product data");
        // Auto-consume chain: query the product, consume any earlier purchase, then buy. The query
        // and consume results are not checked, so a failed consume still leads to the purchase,
        // and only the purchase result decides what the caller is told.
        RequestProductData(productName, productResult =>
        {
            DebugIf.Log("IAP autoconsume, biztonsági elfogyasztás indul...");
            ConsumeProduct(productName, safeConsumeResult =>
            {
                DebugIf.Log("IAP biztonsági elfogyasztás befejeződött, sikeres: " + safeConsumeResult.success + " error: " + safeConsumeResult.error);
                BuyProduct(productName, buyResult =>
                {
                    DebugIf.Log("IAP vásárlás befejeződött, sikeres: " + buyResult.success);
                    if (buyResult.success)
                    {
                        DebugIf.Log("IAP sikeres!");
                        result(new BuyProductResult(true, null));
                    }
                    else
                    {
                        DebugIf.Log("IAP Vásárlás sikertelen: " + buyResult.error);
                        result(new BuyProductResult(false, "Vásárlás sikertelen: " + buyResult.error));
                    }
                });
            });
        });
    }

	public override void BuyProduct (string productName, Action<BuyProductResult> result)
	{
		if (!initialized)
		{
			result(new BuyProductResult(false, "Not initialized"));
			return;
		}

		if (result != null)
		{
			// Registered before the purchase starts so the success event, matched by product id,
			// finds it.
			buyResults[GetProductId(productName)] = result;
			GoogleIAB.purchaseProduct(GetProductId(productName));
		}
	}

	private void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		DebugIf.Log("OnPurchaseSucceeded: " + purchase.ToString());
		Action<BuyProductResult> call;
		if (buyResults.TryGetValue(purchase.productId, out call))
		{
			// Any state other than Canceled counts as success with no error; a canceled purchase
			// reports the state's name as the error.
			if (purchase.purchaseState != GooglePurchase.GooglePurchaseState.Canceled)
			{
				call(new BuyProductResult(true, null));
			}
			else
			{
				call(new BuyProductResult(false, purchase.purchaseState.ToString()));
			}
			
			// Removed after the call, so a registered callback fires at most once.
			buyResults.Remove(purchase.productId);
		}
		else
		{
			// An unmatched product id is only logged, together with the ids still pending.
			DebugIf.LogWarning("Nincs a dictionaryben az id: " + purchase.productId);
			foreach(string s in buyResults.Keys)
			{
				DebugIf.Log("    " + s);
			}
		}
	}

	private void OnPurchaseFailed(string error, int errorCode)
	{
		DebugIf.Log("OnPurchaseFailed: " + error);
		// The failure event names no product, so every pending purchase fails with the same error.
		// Callbacks are copied and the dictionary cleared first, so a callback that starts a new
		// purchase is neither wiped nor iterated over.
		List<Action<BuyProductResult>> calls = new List<Action<BuyProductResult>>(buyResults.Values);
		buyResults.Clear();
		foreach(Action<BuyProductResult> call in calls)
		{
			call(new BuyProductResult(false, error));
		}
	}

	public override void ConsumeProduct(string productName, Action<BuyProductResult> result)
	{
		if (!initialized)
		{
			result(new BuyProductResult(false, "Plugin not initialized"));
			return;
		}

		if (result != null)
		{
			// Same pattern as purchases: the callback is registered by product id, then the
			// consume request is sent.
			consumeResults[GetProductId(productName)] = result;
			GoogleIAB.consumeProduct(GetProductId(productName));
		}
	}

	private void OnConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		DebugIf.Log("OnConsumePurchaseSucceeded: " + purchase.ToString());
		Action<BuyProductResult> call;
		if (consumeResults.TryGetValue(purchase.productId, out call))
		{
			if (purchase.purchaseState != GooglePurchase.GooglePurchaseState.Canceled)
			{
				call(new BuyProductResult(true, null));
			}
			else
			{
				call(new BuyProductResult(false, purchase.purchaseState.ToString()));
			}

			consumeResults.Remove(purchase.productId);
		}
	}

	private void OnConsumePurchaseFailed(string error)
	{
		DebugIf.Log("OnConsumePurchaseFailed: " + error);
		// As with purchases, all pending consumes fail together, and the copy lets callbacks start
		// new requests.
		List<Action<BuyProductResult>> calls = new List<Action<BuyProductResult>>(consumeResults.Values);
		consumeResults.Clear();
		foreach(Action<BuyProductResult> call in calls)
		{
			call(new BuyProductResult(false, error));
		}
	}
}
