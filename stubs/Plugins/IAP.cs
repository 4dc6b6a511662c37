// Stand-in of the in-app billing plug-in: nothing is ever paid for here. It has product data
// only when a test's own call has set it, and every purchase answers false (unpaid).
using System;
using System.Collections.Generic;

public class IAPProduct
{
	public string productId;
	public string title;
	public string description;
	public string price;
}

public static class IAP
{
	static List<IAPProduct> testProducts = new List<IAPProduct>();

	// For tests only: the product data that the next request answers with.
	public static void SetProductsForTest(List<IAPProduct> products)
	{
		testProducts = products ?? new List<IAPProduct>();
	}

	public static void requestProductData(string[] androidProductIds, Action<List<IAPProduct>> completionHandler)
	{
		List<IAPProduct> found = testProducts.FindAll(p => Array.IndexOf(androidProductIds, p.productId) >= 0);
		completionHandler(found);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool> completionHandler)
	{
		Console.WriteLine("Purchase of " + productId + ": not paid");
		completionHandler(false);
	}
}
