// Stand-in of the game's app-store (in-app billing) layer, KingdomStore, for Kingdom Crossing: no store here.
// It answers unpaid: nothing is purchased, every count is 0. Only a test's own call (MarkPurchasedForTest)
// marks an item purchased.
using System.Collections.Generic;

public static class KingdomStore
{
	static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

	// One flag per store id: has it been purchased.
	public static bool[] checkAllCharacters (string[] storeIds)
	{
		bool[] result = new bool[storeIds.Length];
		for (int i = 0; i < storeIds.Length; ++i) result[i] = GetItemPuchaseCount(storeIds[i]) > 0;
		return result;
	}

	// How many times the item has been purchased.
	public static int GetItemPuchaseCount (string billingId)
	{
		int count;
		return (billingId != null && purchases.TryGetValue(billingId, out count)) ? count : 0;
	}

	// Forgets every purchase (EngineHost.Reset).
	internal static void Clear ()
	{
		purchases.Clear();
	}

	// Test-only: one purchase of the item.
	public static void MarkPurchasedForTest (string billingId)
	{
		int count;
		purchases.TryGetValue(billingId, out count);
		purchases[billingId] = count + 1;
	}
}
