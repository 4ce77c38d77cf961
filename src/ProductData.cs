using UnityEngine;

/// <summary>
/// A product of the store, as the store describes it.
/// </summary>
public abstract class ProductData
{
	public abstract string ProductId { get; }
	public abstract string Title { get; }
	public abstract string Description { get; }
	public abstract string FormattedPrice { get; }
}
