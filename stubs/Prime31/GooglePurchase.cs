// Stand-in for Prime31's GooglePurchase and GoogleSkuInfo: the billing plugin's purchase and product records.
public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled
	}

	public string productId;
	public GooglePurchaseState purchaseState;

	/// <summary>
	/// Prime31's class is filled from the store's reply and holds more fields than these two.
	/// </summary>
	public GooglePurchase(string productId, GooglePurchaseState purchaseState)
	{
		this.productId = productId;
		this.purchaseState = purchaseState;
	}

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState;
	}
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;

	public GoogleSkuInfo(string productId, string title, string description, string price)
	{
		this.productId = productId;
		this.title = title;
		this.description = description;
		this.price = price;
	}
}
