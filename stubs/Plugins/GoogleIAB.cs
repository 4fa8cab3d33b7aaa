// Stand-in for Prime31's Google IAB (Android in-app billing) plugin. The store is not to be had:
// it answers unpaid (the inventory query and every purchase fail) unless a test's own call has set
// a catalogue and a purchase result.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string productId { get; set; }
}

public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string price { get; set; }
}

public class GoogleIAB
{
	public static void init(string publicKey) { Console.WriteLine("[iab] init"); }
	public static bool isReady() { return true; }
	public static void setAutoVerifySignatures(bool shouldVerify) { }
	public static void queryInventory(string[] skus) { GoogleIABManager.QueryInventory(skus); }
	public static void purchaseProduct(string sku) { GoogleIABManager.Purchase(sku); }
	public static void consumeProduct(string sku) { GoogleIABManager.Consume(sku); }
}

public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	// テスト自身の呼び出しだけが設定する: ストアの商品と購入の結果
	static List<GoogleSkuInfo> sCatalogue;
	static bool sPurchaseSucceeds;

	public static void SetTestStore(List<GoogleSkuInfo> catalogue, bool purchaseSucceeds)
	{
		sCatalogue = catalogue;
		sPurchaseSucceeds = purchaseSucceeds;
	}

	internal static void QueryInventory(string[] skus)
	{
		Console.WriteLine("[iab] queryInventory " + string.Join(",", skus));
		if (sCatalogue == null)
		{
			if (queryInventoryFailedEvent != null) queryInventoryFailedEvent("billing is not available");
			return;
		}
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(new List<GooglePurchase>(), sCatalogue);
	}

	internal static void Purchase(string sku)
	{
		Console.WriteLine("[iab] purchaseProduct " + sku);
		if (!sPurchaseSucceeds)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent("billing is not available");
			return;
		}
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(new GooglePurchase { productId = sku });
	}

	internal static void Consume(string sku)
	{
		Console.WriteLine("[iab] consumeProduct " + sku);
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(new GooglePurchase { productId = sku });
	}
}

namespace Prime31
{
	// Prime31 のデモ GUI の基底
	public class MonoBehaviourGUI : UnityEngine.MonoBehaviour { }
}
