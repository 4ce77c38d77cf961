/*
 * Adapts a GoogleSkuInfo from an inventory query to ProductData, reading id, title, description
 * and price from the wrapped info on every access, with no formatting.
 */
using UnityEngine;

/// <summary>
/// Product data from Google in-app billing
/// </summary>
public class GoogleProductData : ProductData
{
	private GoogleSkuInfo productInfo;

	public GoogleProductData(GoogleSkuInfo productInfo)
	{
		this.productInfo = productInfo;
	}

	public override string ProductId
	{
		get
		{
			return productInfo.productId;
		}
	}

	public override string Title
	{
		get
		{
			return productInfo.title;
		}
	}

	public override string Description
	{
		get
		{
			return productInfo.description;
		}
	}

	public override string FormattedPrice
	{
		get
		{
			return productInfo.price;
		}
	}
}
