/*
 * Drives the garage coin store through GameTest's command runner. The tests send messages to scene
 * objects, advance frames and search the text dump of the scene. By default the billing stub
 * answers with an error. Setting answerPaid makes it credit coins and a car instead.
 */
using UnityEngine;
using Xunit;

/// <summary>The coin store reached from the garage: the billing plug-in's answers and what they credit.</summary>
public class StoreTests : GameTest
{
	/// <summary>
	/// Appending a newline lets each Contains check match a whole final line, including its end.
	/// </summary>
	string Show() { return Run("show") + "\n"; }

	[Fact]
	public void UnpaidPurchaseShowsTheErrorAndAddsNoCoin()
	{
		MainScript.setGrana(100);
		Load("Garage");
		Run("send PanelManager BringIn TELA_COINS");
		Run("send Garage BuyCoins");
		Assert.Contains("panels PanelManager: BUYING NOTIFICATION\n", Show());
		// Two frames give the billing answer time to arrive. After that, the notification panel is
		// replaced by the earned-coins panel.
		Frames(2);
		Assert.Contains("panels PanelManager: EARNED COINS\n", Show());
		Assert.Contains("earnedMessage: AN ERROR OCCURED\nWHILE PROCESSING\nYOUR PURCHASE.\n", Show());
		Assert.Equal(100u, MainScript.getGrana());
		Assert.True(MenuStore.TransactionError);
	}

	[Fact]
	public void PaidAnswerCreditsThePackAndTheSpecialCar()
	{
		// Makes the stubbed store report a successful payment.
		AndroidPlugins.StoreManager.answerPaid = true;
		MainScript.setGrana(5000);
		Load("Garage");
		Run("send PanelManager BringIn TELA_COINS");
		Run("send Garage BuyCoins");
		Frames(2);
		Assert.Contains("earnedMessage: CONGRATULATIONS! YOU\nEARNED 30000 COINS!\n", Show());
		// 5000 plus the 30000 pack gives 35000 in the saved pref.
		Assert.Equal(35000, PlayerPrefs.GetInt("grana"));
		((MenuStore)Object.FindObjectOfType(typeof(MenuStore))).BuyCoinPack((int)MenuStore.ItemToBuy.SpecialCar2);
		Frames(2);
		// Buying SpecialCar2 sets index 16 of the saved Carenagem bool array.
		Assert.True(PlayerPrefsX.GetBoolArray("Carenagem")[16]);
	}

	[Fact]
	public void RestoreWithNothingRestoredStaysInTheGarage()
	{
		Load("Garage");
		GameObject garage = GameObject.Find("Garage");
		Run("send Garage RestorePurchases");
		Assert.Contains("panels PanelManager: BUYING NOTIFICATION\n", Show());
		Frames(2);
		Assert.Contains("earnedMessage: THERE ARE NO\nPURCHASES TO RESTORE.\n", Show());
		Run("send Garage RestoredPurchasesOK");
		Frames(1);
		// A destroyed Unity object converts to false, so this checks that the Garage object still
		// exists after the confirmation.
		Assert.True(garage);
	}
}
