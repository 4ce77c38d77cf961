using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base for in-app purchase adapters. The game names its products; AddProduct maps each name to the
/// store's product id.
/// </summary>
public abstract class Microtransactions
{
	private Dictionary<string, string> products = new Dictionary<string, string>();

	public virtual void Initialize()
	{

	}

	public void AddProduct(string productName, string productId)
	{
		products[productName] = productId;
	}

	/// <summary>
	/// The store id of a product name. A name that was never added is passed on as it is, so the store
	/// answers it as an unknown product.
	/// </summary>
	protected string GetProductId(string productName)
	{
		string productId;
		if (productName != null && products.TryGetValue(productName, out productId))
		{
			return productId;
		}

		DebugIf.Log("Unknown product: " + productName);
		return productName;
	}

	protected string[] GetProductIds(string[] productNames)
	{
		if (productNames == null)
		{
			return new string[0];
		}

		string[] productIds = new string[productNames.Length];
		for (int i = 0; i < productNames.Length; i++)
		{
			productIds[i] = GetProductId(productNames[i]);
		}
		return productIds;
	}

	public abstract void RequestProductData(string[] productNames, Action<ProductDataResult> result);

	public void RequestProductData(string productName, Action<ProductDataResult> result)
	{
		RequestProductData(new string[] { productName }, result);
	}

	public abstract void BuyProduct(string productName, Action<BuyProductResult> result);

	/// <summary>
	/// With autoConsume, any earlier purchase of the product is consumed before buying it again.
	/// </summary>
	public abstract void BuyProduct(string productName, bool autoConsume, Action<BuyProductResult> result);

	public abstract void ConsumeProduct(string productName, Action<BuyProductResult> result);

	public class ProductDataResult
	{
		public bool success;
		public string error;
		public List<ProductData> products;

		public ProductDataResult(bool success, string error, List<ProductData> products)
		{
			this.success = success;
			this.error = error;
			this.products = products;
		}
	}

	public class BuyProductResult
	{
		public bool success;
		public string error;

		public BuyProductResult(bool success, string error)
		{
			this.success = success;
			this.error = error;
		}
	}
}
