/*
 * Runs a character selection table. On start it gives each child item an index up to the number of
 * known characters, hides the extra items and shows the total count. It then tints each item with
 * its set's color material if it is saved as unlocked, or with its grey material if not. Press and
 * deselect events record the chosen name and gold price; a price of 0 marks an owned character
 * that can be selected, and a positive price lets UnlockThisCharacter spend saved gold on it.
 * Restoring purchases unlocks every item that has a store purchase count above zero, then repaints
 * the table.
 */
using UnityEngine;

public class NGUI_CharacterTableHolderManager : MonoBehaviour {

	/// <summary>
	/// Each character set from 1 to 3 has a grey material for locked items and a color material for
	/// unlocked ones, chosen by the item's charSetNumber.
	/// </summary>
	public Material CharSet01_grey;
	public Material CharSet01_color;

	public Material CharSet02_grey;
	public Material CharSet02_color;

	public Material CharSet03_grey;
	public Material CharSet03_color;

	private string _totalAmountOfItems="0";

	/// <summary>
	/// "none" means no character is chosen yet; UnlockThisCharacter and SelectThisCharacter both
	/// test for it.
	/// </summary>
	private string currentSelectedCharacter="none";
	private NGUI_CharacterItemS[] _listItemManager;
	private bool[] StoreCharacter_AlreadyPurchased;

	public GameObject MainSceneManager;
	private GameDataManager _gameDataManager;

	public UILabel CharTotalLabel;
	public UILabel CharCurrentLabel;

	private int _amountOfCurrentGold;
	private int currentSelectedCharacterGoldPrice;

	private bool _is_buying;


	/// <summary>
	/// OnDisable removes each of these subscriptions, so the handlers run only while this object is
	/// enabled.
	/// </summary>
	void OnEnable () {
		CrossingEvents.OnItemPressed += OnItemPressed;
		CrossingEvents.OnItemHoverOver += OnItemHoverOver;
		CrossingEvents.OnItemDeselected += OnItemDeselected;
		CrossingEvents.OnItemNumInTable += OnItemNumInTable;
		CrossingEvents.OnRestorePurchases_BTNCharacterSel +=OnRestorePurchases_BTNCharacterSel;
	}

	// Use this for initialization
	void Start () {
		_gameDataManager = new GameDataManager();
		_amountOfCurrentGold = _gameDataManager.GetGameGold();

		int numerOfItemsInChracterList =  NGUI_CharacterItemS.chracterArrayList_Path.Length;

		_listItemManager = gameObject.GetComponentsInChildren<NGUI_CharacterItemS>();

		for(int i=0; i< _listItemManager.Length; i++)
		{
			if(i < numerOfItemsInChracterList)
			{
				// Child items are paired by the order GetComponentsInChildren returns them, so the
				// i-th child gets index i into NGUI_CharacterItemS.chracterArrayList_Path.
				_listItemManager[i].ChracterIntArray = i;
				_listItemManager[i].CreateAll();
			}
			else
			{
				// For example, with 8 child items and 6 entries, items 6 and 7 are turned off.
				_listItemManager[i].TurnOffAll();
			}
		}


		_totalAmountOfItems = numerOfItemsInChracterList.ToString();
		CharTotalLabel.text = _totalAmountOfItems;


		loadSavedCharacters();
	}

	// change the current character text belong the num on the character table housing the characters
	// this is to show which character sequential number are you on in   the character selection menu
	void OnItemNumInTable(string num, int Goldprice)
	{
		// An incoming "0" shows the total instead, e.g. "6" when six characters exist.
		if(num!="0")
		{
			CharCurrentLabel.text = num;
		}
		else
		{
			CharCurrentLabel.text = _totalAmountOfItems;
		}
	}

	// Load the previous state of the character list made by the user
	void loadSavedCharacters()
	{
		for(int i=0; i < _listItemManager.Length;i++)
		{
			// An item whose charSetNumber is not 1, 2 or 3 gets no material in either branch, and
			// DontRequireReceiver skips items without the named method rather than logging an
			// error.
			if(_gameDataManager.getThisCharacterUnlockedState(_listItemManager[i].itemName) )
			{
				if(_listItemManager[i].charSetNumber == 1)
				{
					_listItemManager[i].SendMessage("setUnlocked",CharSet01_color,SendMessageOptions.DontRequireReceiver);
				}
				else if(_listItemManager[i].charSetNumber == 2)
				{
					_listItemManager[i].SendMessage("setUnlocked",CharSet02_color,SendMessageOptions.DontRequireReceiver);
				}
				else if(_listItemManager[i].charSetNumber == 3)
				{
					_listItemManager[i].SendMessage("setUnlocked",CharSet03_color,SendMessageOptions.DontRequireReceiver);
				}

			}
			else
			{
				if(_listItemManager[i].charSetNumber == 1)
				{
					_listItemManager[i].SendMessage("SetMaterialColor",CharSet01_grey,SendMessageOptions.DontRequireReceiver);
				}
				else if(_listItemManager[i].charSetNumber == 2)
				{
					_listItemManager[i].SendMessage("SetMaterialColor",CharSet02_grey,SendMessageOptions.DontRequireReceiver);
				}
				else if(_listItemManager[i].charSetNumber == 3)
				{
					_listItemManager[i].SendMessage("SetMaterialColor",CharSet03_grey,SendMessageOptions.DontRequireReceiver);
				}
			}
		}

	}

	void OnRestorePurchases_BTNCharacterSel()
	{
		for(int i=0; i < _listItemManager.Length;i++)
		{
			// Any purchase count above zero counts as owned; all unlocks are saved first, and
			// loadSavedCharacters then repaints every item from the saved state.
			int restored_amount = KingdomStore.GetItemPuchaseCount(_listItemManager[i].ItemBilling_ID);

			if(restored_amount >0)
			{
				_gameDataManager.UnlockACharacter(_listItemManager[i].itemName);
			}
		

		}
		loadSavedCharacters();
	}

	void OnItemPressed(string itemName, int Goldprice)
	{
		if(!startMenuManager.IS_MARKET_SHOWING&& !startMenuManager.IS_SETTING_SHOWING)
		{
			currentSelectedCharacter = itemName;
			currentSelectedCharacterGoldPrice = Goldprice;
			SelectThisCharacter();
		}
	}
	void OnItemHoverOver(string itemName, int Goldprice)
	{
	
	}
	void OnItemDeselected(string itemName, int Goldprice)
	{
		currentSelectedCharacter = itemName;
		// The name is kept and the price set to 0, so a following SelectThisCharacter selects it
		// and UnlockThisCharacter takes the already-unlocked branch.
		currentSelectedCharacterGoldPrice =0;
	}



	public void UnlockThisCharacter()
	{

		// Gold is reread from saved data on each call, so spending made elsewhere counts in the
		// price check.
		_amountOfCurrentGold = _gameDataManager.GetGameGold();
		if(!startMenuManager.IS_MARKET_SHOWING && !_is_buying &&!startMenuManager.IS_SETTING_SHOWING)
		{
			if(currentSelectedCharacter != "none" && currentSelectedCharacterGoldPrice > 0)
			{
				// Example: with 500 gold and a price of 300, the matching item turns color, the
				// unlock is saved and 200 gold remains; with 250 gold, the not-enough event is
				// raised with 300.
				if(_amountOfCurrentGold >= currentSelectedCharacterGoldPrice)
				{
					_is_buying = true;
					for(int i=0; i < _listItemManager.Length;i++)
					{
						if(_listItemManager[i].itemName == currentSelectedCharacter)
						{
							if(_listItemManager[i].charSetNumber == 1)
							{
								_listItemManager[i].SendMessage("setUnlocked",CharSet01_color,SendMessageOptions.DontRequireReceiver);
							}
							else if(_listItemManager[i].charSetNumber == 2)
							{
								_listItemManager[i].SendMessage("setUnlocked",CharSet02_color,SendMessageOptions.DontRequireReceiver);
							}
							else if(_listItemManager[i].charSetNumber == 3)
							{
								_listItemManager[i].SendMessage("setUnlocked",CharSet03_color,SendMessageOptions.DontRequireReceiver);
							}

						}
					}
			

					_gameDataManager.UnlockACharacter(currentSelectedCharacter);
					_gameDataManager.UseGameGold(currentSelectedCharacterGoldPrice);
					CrossingEvents.OnGoldCoinUsedFunc("GoldUsed",_gameDataManager.GetGameGold());
					_is_buying = false;
					// Clearing the price makes a second press on the same character report it as
					// already unlocked, so it is not charged again.
					currentSelectedCharacterGoldPrice = 0;
				}
				else
				{
					CrossingEvents.OnGoldCoin_NotEnoughFunc("not_enough_char", currentSelectedCharacterGoldPrice);

				}
			}
			else if(currentSelectedCharacter != "none" && currentSelectedCharacterGoldPrice == 0)
			{
				CrossingEvents.OnGoldCoin_NotEnoughFunc("already_unlocked_char", currentSelectedCharacterGoldPrice);

				Debug.Log("Already Unlocked");
			}
			else
			{
				Debug.Log("Nothing to unlockin");
			}
		}

	
	}
	public void SelectThisCharacter()
	{
		// Only a recorded selection with price 0 is passed on as the new game character.
		if(currentSelectedCharacterGoldPrice == 0 && currentSelectedCharacter !="none")
		{
			CrossingEvents.OnSelectNewGameCharacterFunc(currentSelectedCharacter,0);
		}
	}

	void OnDisable()
	{
		CrossingEvents.OnItemNumInTable -= OnItemNumInTable;
		CrossingEvents.OnItemPressed -= OnItemPressed;
		CrossingEvents.OnItemDeselected -= OnItemDeselected;
		CrossingEvents.OnItemHoverOver -= OnItemHoverOver;
		CrossingEvents.OnRestorePurchases_BTNCharacterSel -=OnRestorePurchases_BTNCharacterSel;

	}
}
