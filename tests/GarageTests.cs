/*
 * Tests set coins and owned-part flags directly on MainScript's static state, open garage panels
 * through PanelManager and step a panel's selection forward. They then call Garage's buy and equip
 * handlers and check both the screen dump and the static arrays. One test checks that purchases
 * persist: it reruns MainScript's static initializer, zeroes the coins in memory, runs a frame,
 * and expects the running menu to have restored everything from the saved prefs.
 */
using UnityEngine;
using Xunit;

/// <summary>The garage: buying and equipping cars and parts with coins, and the rules it rests on.</summary>
public class GarageTests : GameTest
{
	string Show() { return Run("show") + "\n"; }

	[Fact]
	public void BoughtChassisIsOwnedAndEquippedOnTheNextStart()
	{
		// 8000 coins pay for the 3000 chassis, leaving 5000 shown; the engine and the refill then
		// bring the saved total down to 1000.
		PlayerPrefs.SetInt("grana", 8000);
		Load("Menu");
		Run("send MenuInicial Garage");
		Frames(2);
		Run("send PanelManager BringIn TELA_CHASSI");
		Run("panel chassipanel forward");
		Frames(1);
		Assert.Contains("TELA_CHASSI/PRICE: 3000\n", Show());
		Run("send Garage BuyChassi");
		Run("send Garage EquipChassi");
		Frames(1);
		string screen = Show();
		Assert.Contains("TELA_CHASSI/BUY: BOUGHT\n", screen);
		Assert.Contains("TELA_CHASSI/EQUIP: EQUIPED\n", screen);
		Assert.Contains("coinsPlayer/Coins: 5000\n", screen);
		Run("send PanelManager BringIn TELA_MOTOR");
		Run("panel motorpanel forward");
		Run("send Garage BuyEngine");
		Run("send PanelManager BringIn TELA_GARAGE");
		Run("send Garage Refill");
		Run("key Escape");
		Frames(1);
		Assert.Equal("Menu", Application.loadedLevelName);
		// The static initializer puts the arrays back to their start values, so what the checks
		// find after the frame came from prefs.
		RunTypeInitializer(typeof(MainScript));
		MainScript.setGrana(0);
		Frames(1);
		Assert.True(MainScript.Chassi[1]);
		Assert.True(MainScript.Motor[1]);
		Assert.Equal(1, MainScript.Equipamentos[1]);
		Assert.Equal(100, MainScript.Equipamentos[7]);
		Assert.Equal(1000u, MainScript.getGrana());
	}

	[Fact]
	public void TooFewCoinsTakeNothingAndAskForCoins()
	{
		// One coin short of the 3000 chassis price, so nothing is bought, the coins stay at 2999
		// and GET COINS2 is shown.
		MainScript.setGrana(2999);
		Load("Garage");
		Run("send PanelManager BringIn TELA_CHASSI");
		Run("panel chassipanel forward");
		Run("send Garage BuyChassi");
		Assert.Contains("panels PanelManager: GET COINS2\n", Show());
		Assert.False(MainScript.Chassi[1]);
		Assert.Equal(2999u, MainScript.getGrana());
		Run("send Garage Backgetcoins");
		Assert.Contains("panels PanelManager: TELA_CHASSI\n", Show());
	}

	[Fact]
	public void AHalfOwnedPairIsCompletedFreeButOnlyWithThePriceInHand()
	{
		MainScript.setGrana(3000);
		// The front tire and the rear suspension are already owned, so each pair lacks only its
		// other half.
		MainScript.PneuF[1] = true;
		MainScript.SuspR[1] = true;
		Load("Garage");
		Run("send PanelManager BringIn TELA_PNEUS");
		Run("panel tirepanel forward");
		Run("send Garage BuyTire");
		Assert.True(MainScript.PneuR[1]);
		// Completing the tire pair costs nothing, so the 3000 coins are unchanged.
		Assert.Equal(3000u, MainScript.getGrana());
		// With 2999 coins the suspension pair is refused even though it would be free, since the
		// price must still be in hand.
		MainScript.setGrana(2999);
		Run("send PanelManager BringIn TELA_AMORTECEDOR");
		Run("panel Suspensionpanel forward");
		Run("send Garage BuySuspension");
		Assert.False(MainScript.SuspF[1]);
		Assert.Contains("panels PanelManager: GET COINS2\n", Show());
	}

	[Fact]
	public void EquipIsRefusedForWhatIsNotOwned()
	{
		Load("Garage");
		Run("send PanelManager BringIn TELA_MOTOR");
		Run("panel motorpanel forward");
		// Neither the engine nor the car shown is owned, so equip leaves both slots at 0 and the
		// car panel still offers EQUIP.
		Run("send Garage EquipEngine");
		Run("send PanelManager BringIn TELA_CARROS");
		for (int i = 0; i < 3; i++) Run("panel carpanel forward");
		Run("send Garage EquipCar");
		Frames(1);
		Assert.Equal(0, MainScript.Equipamentos[8]);
		Assert.Equal(0, MainScript.Equipamentos[0]);
		Assert.Contains("TELA_CARROS/EQUIP: EQUIP\n", Show());
	}

	[Fact]
	public void FixedStatCarsShowTheirOwnBarsAndNoPrice()
	{
		// Car 18 shows its own bars at load; fifteen steps forward reach another car with its own
		// bars, and no price or buy button is shown.
		MainScript.Equipamentos[0] = 18;
		Load("Garage");
		string screen = Show();
		Assert.Contains("PlacaStatis/speed: 0.85\n", screen);
		Assert.Contains("PlacaStatis/handling: 0.88\n", screen);
		Assert.Contains("PlacaStatis/grip: 0.8\n", screen);
		Run("send PanelManager BringIn TELA_CARROS");
		for (int i = 0; i < 15; i++) Run("panel carpanel forward");
		Frames(1);
		screen = Show();
		Assert.Contains("PlacaStatis/speed: 0.7\n", screen);
		Assert.Contains("PlacaStatis/handling: 0.75\n", screen);
		Assert.DoesNotContain("PRICE", screen);
		Assert.DoesNotContain("BUY", screen);
	}
}
