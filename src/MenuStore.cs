/*
 * Turns completed in-app purchases into rewards and maps between numeric item IDs and store
 * product-id strings. Purchases start through the Android store component, which is polled every
 * frame. ProcessItemBought adds coins or unlocks a special car body in MainScript's shared state,
 * saves it to PlayerPrefs, sets the on-screen message and sends a statistics event. GetPackName
 * and GetItemIDByName are inverse lookups over the same ten products, so adding a product needs a
 * constant, an enum value and a case in each switch.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuStore : MonoBehaviour
{
	public const string AppName             = "RC Mini Racing";
	public const string AppID               = "YOUR_APP_ID";
	public const bool AppIsEX               = false;
	
	public const bool IsAmazonStore         = false;
	
	// COIN PACKS
	public const string BASIC_COINS_PACK        = "com.galbelor.rcchampions.basic_coins_pack";
	public const string GREAT_COINS_PACK        = "com.galbelor.rcchampions.great_coins_pack";
	public const string RICH_COINS_PACK         = "com.galbelor.rcchampions.rich_coins_pack";
	public const string MILLIONAIRE_COINS_PACK  = "com.galbelor.rcchampions.millionaire_coins_pack";
	public const string PRESIDENTIAL_COINS_PACK = "com.galbelor.rcchampions.presidential_coins_pack";
	public const string SUPREME_COINS_PACK      = "com.galbelor.rcchampions.supreme_coins_pack";
	
	/// <summary>
	/// Coin packs are numbered 1 to 6 and special cars 10 to 13, and ProcessItemBought's car
	/// message depends on that 10-13 range. TestePack and SampleCoinsPack have no case in any
	/// switch, so they are reported as invalid items and have no product name.
	/// </summary>
	public enum ItemToBuy { BasicCoinsPack=1, GreatCoinsPack, RichCoinsPack, MillionaireCoinsPack, PresidentialCoinsPack, SupremeCoinsPack,
							SpecialCar1=10, SpecialCar2, SpecialCar3, SpecialCar4,
							TestePack=100, SampleCoinsPack}
	// MANAGED
	private ItemToBuy 	itemToBuy;
	// REFERENCES
	public MenuStore_Android 	store_android;
	public MenuStore_ios 	store_ios;
	public Garage garageScript;
	public MenuInicial 		menuInicial;
	public PreMenu 			MenuScript;
	public UIPanelManager 	panelManager;
	public SpriteText 	earnedMessage;
	// Special Cars
	public const string SPECIAL_CAR_1   = "com.galbelor.rcchampions.special_car_1";
	public const string SPECIAL_CAR_2   = "com.galbelor.rcchampions.special_car_2";
	public const string SPECIAL_CAR_3   = "com.galbelor.rcchampions.special_car_3";
	public const string SPECIAL_CAR_4   = "com.galbelor.rcchampions.special_car_4";
	
	public bool processList;

	public static bool TransactionError = false;
	
	//TEST
	private static Dictionary<string, int> ab;
	/// <summary>
	/// Only the Android store component is asked; its result is returned unchanged.
	/// </summary>
	public bool BuyCoinPack (int packID) {
		return store_android.BuyCoinPack(packID);
	}
	
	/// <summary>
	/// Asks the Android store to check for a finished transaction once per frame.
	/// </summary>
	void Update (){
		store_android.CheckTransaction();
	}
	
	/// <summary>
	/// Returns true only for the six coin packs and four special cars. A car unlocks a body slot by
	/// index (SpecialCar1 sets Carenagem[15], up to SpecialCar4 setting Carenagem[18]), and the
	/// whole array is saved. Any other value, including 0 from GetItemIDByName, leaves el false and
	/// shows the error text.
	/// </summary>
	public bool ProcessItemBought(ItemToBuy itemToBuy)
	{
		uint coinPack = 0;
		bool el = false;
		switch( itemToBuy ){
		case ItemToBuy.BasicCoinsPack:
			coinPack = 30000;
			el = true;
			break;
		case ItemToBuy.GreatCoinsPack:
			coinPack = 70000;
			el = true;
			break;
		case ItemToBuy.RichCoinsPack:
			coinPack = 160000;
			el = true;
			break;
		case ItemToBuy.MillionaireCoinsPack:
			coinPack = 350000;
			el = true;
			break;
		case ItemToBuy.PresidentialCoinsPack:
			coinPack = 1000000;
			el = true;
			break;
		case ItemToBuy.SupremeCoinsPack:
			coinPack = 2000000;
			el = true;
			break;
		case ItemToBuy.SpecialCar1:
			MainScript.Carenagem[15]=true;
			PlayerPrefsX.SetBoolArray ("Carenagem",MainScript.Carenagem);
			el = true;
			break;
		case ItemToBuy.SpecialCar2:
			MainScript.Carenagem[16]=true;
			PlayerPrefsX.SetBoolArray ("Carenagem",MainScript.Carenagem);
			el = true;
			break;
		case ItemToBuy.SpecialCar3:
			MainScript.Carenagem[17]=true;
			PlayerPrefsX.SetBoolArray ("Carenagem",MainScript.Carenagem);
			el = true;
			break;
		case ItemToBuy.SpecialCar4:
			MainScript.Carenagem[18]=true;
			PlayerPrefsX.SetBoolArray ("Carenagem",MainScript.Carenagem);
			el = true;
			break;
		}

		if( el ) {
			if( coinPack > 0 ) {
				MainScript.addToGrana(coinPack);
				
				// PlayerPrefs.SetInt takes an int, so the uint balance is cast before saving.
				PlayerPrefs.SetInt("grana", (int)MainScript.getGrana());
				earnedMessage.Text = "CONGRATULATIONS! YOU\nEARNED "+coinPack+" COINS!";
			}
			else if( (int)itemToBuy >= 10 && (int)itemToBuy <= 13 ) {
				string carName = string.Empty;
				
				switch( (int)itemToBuy - 10 )
				{
					case 0:
						carName = "SPECIAL CAR 1";
						break;
					case 1:
						carName = "SPECIAL CAR 2";
						break;
					case 2:
						carName = "SPECIAL CAR 3";
						break;
					case 3:
						carName = "SPECIAL CAR 4";
						break;
					default:
						break;
				}
				
				earnedMessage.Text = "CONGRATULATIONS! THE\n"+carName+"\nIS AVAILABLE IN GARAGE!";
			}

			// The event name is the item's product-id string, not its enum name.
			SendStatistics.send(GetPackName((int)itemToBuy));
		} else {
			earnedMessage.Text = "AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.\nINVALID ITEM.";
		}
		
		return el;
	}
	
	/// <summary>
	/// Unknown IDs return null.
	/// </summary>
	public static string GetPackName (int packID)
	{
		string packName = string.Empty;
		switch( packID ) {
		case (int)ItemToBuy.BasicCoinsPack:
			packName = BASIC_COINS_PACK;
			break;
		case (int)ItemToBuy.GreatCoinsPack:
			packName = GREAT_COINS_PACK;
			break;
		case (int)ItemToBuy.RichCoinsPack:
			packName = RICH_COINS_PACK;
			break;
		case (int)ItemToBuy.MillionaireCoinsPack:
			packName = MILLIONAIRE_COINS_PACK;
			break;
		case (int)ItemToBuy.PresidentialCoinsPack:
			packName = PRESIDENTIAL_COINS_PACK;
			break;
		case (int)ItemToBuy.SupremeCoinsPack:
			packName = SUPREME_COINS_PACK;
			break;
		case (int)ItemToBuy.SpecialCar1:
			packName = SPECIAL_CAR_1;
			break;
		case (int)ItemToBuy.SpecialCar2:
			packName = SPECIAL_CAR_2;
			break;
		case (int)ItemToBuy.SpecialCar3:
			packName = SPECIAL_CAR_3;
			break;
		case (int)ItemToBuy.SpecialCar4:
			packName = SPECIAL_CAR_4;
			break;
		default:
			return null;
		}
		
		return packName;
	}
	
	/// <summary>
	/// The input must exactly match one of the product-id constants. Any other name yields
	/// (ItemToBuy)0, which has no enum member and which ProcessItemBought rejects.
	/// </summary>
	public static ItemToBuy GetItemIDByName (string packName)
	{
		ItemToBuy _itemID;
		switch( packName ) {
		case BASIC_COINS_PACK:
			_itemID = ItemToBuy.BasicCoinsPack;
			break;
		case GREAT_COINS_PACK:
			_itemID = ItemToBuy.GreatCoinsPack;
			break;
		case RICH_COINS_PACK:
			_itemID = ItemToBuy.RichCoinsPack;
			break;
		case MILLIONAIRE_COINS_PACK:
			_itemID = ItemToBuy.MillionaireCoinsPack;
			break;
		case PRESIDENTIAL_COINS_PACK:
			_itemID = ItemToBuy.PresidentialCoinsPack;
			break;
		case SUPREME_COINS_PACK:
			_itemID = ItemToBuy.SupremeCoinsPack;
			break;
		case SPECIAL_CAR_1:
			_itemID = ItemToBuy.SpecialCar1;
			break;
		case SPECIAL_CAR_2:
			_itemID = ItemToBuy.SpecialCar2;
			break;
		case SPECIAL_CAR_3:
			_itemID = ItemToBuy.SpecialCar3;
			break;
		case SPECIAL_CAR_4:
			_itemID = ItemToBuy.SpecialCar4;
			break;
		default:
			return (ItemToBuy)0;
		}
		
		return _itemID;
	}

	public static string GetUniqueID ()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
}
