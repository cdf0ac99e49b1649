// Stand-in of the app store's part on the objects that sell (startMenuManager's and CharacterSelection's): it
// receives their purchaseThisItem and restoreAllItems messages. No store here: a purchase answers unpaid; a restore
// tells the game to reload the purchases from KingdomStore, which has none unless a test marked one.
using UnityEngine;

public class KingdomStoreAgent : MonoBehaviour
{
	void purchaseThisItem(string itemId)
	{
		Debug.Log("store: " + itemId + " not purchased (no store here)");
	}

	void restoreAllItems()
	{
		Debug.Log("store: restore purchases");
		CrossingEvents.OnRestorePurchases_BTNCharacterSelFunc();
	}
}
