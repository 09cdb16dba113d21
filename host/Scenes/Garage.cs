/*
 * Builds the garage scene around one Garage script. It creates twelve screens under a panel
 * manager, a car prefab set and the stats sliders. Seven list screens are built by one loop over
 * parallel name arrays, and their page managers, arrows and labels are handed to both Garage and
 * SetaGaragem. The coin screens share one earned-coins label between CheckEarnedCoins and
 * MenuStore.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The garage: the equipped car on its turntable, the car and part lists with their labels and arrows, the coin store.</summary>
	static void Garage()
	{
		Garage garage = Add<Garage>("Garage");
		garage.gameObject.AddComponent<AudioSource>();
		UIPanelManager screens = Panels("PanelManager", null, "TELA_GARAGE", "TELA_CARROS", "TELA_CHASSI", "TELA_MOTOR", "TELA_RODAS",
			"TELA_PNEUS", "TELA_AMORTECEDOR", "TELA_COINS", "GET COINS", "GET COINS2", "EARNED COINS", "BUYING NOTIFICATION");
		garage.panelmanager = screens;
		garage.CarroPlayer = Obj("CarroPlayer");
		garage.carrosplayers = Placeholders.Cars();
		garage.coinsPlayer = Obj("coinsPlayer");
		garage.Coins = Text("Coins", garage.coinsPlayer);
		garage.PlacaStatis = Obj("PlacaStatis");
		garage.speed = Add<UISlider>("speed", garage.PlacaStatis);
		garage.handling = Add<UISlider>("handling", garage.PlacaStatis);
		garage.grip = Add<UISlider>("grip", garage.PlacaStatis);

		// Each list screen: its page manager (dragged up and down), price, buy and equip labels, up and down arrows.
		SetaGaragem seta = Add<SetaGaragem>("SetaGaragem");
		seta.panelmanager = screens;
		// The four arrays stay in step by index, in alphabetical screen order, so index 0 is
		// suspension and index 1 is cars. This is also the order of the numbered Sobe/Desce fields
		// and the Panel fields below.
		string[] screen = { "TELA_AMORTECEDOR", "TELA_CARROS", "TELA_CHASSI", "TELA_COINS", "TELA_MOTOR", "TELA_PNEUS", "TELA_RODAS" };
		string[] page = { "SUSPENSION", "CAR", "CHASSI", "COINS", "ENGINE", "TIRE", "WHEEL" };
		string[] manager = { "Suspensionpanel", "carpanel", "chassipanel", "Coinspanel", "motorpanel", "tirepanel", "wheelpanel" };
		UIPanelManager[] list = new UIPanelManager[7];
		GameObject[] tela = new GameObject[7], sobe = new GameObject[7], desce = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			tela[i] = Child(screens.gameObject, screen[i]);
			list[i] = Add<UIPanelManager>(manager[i], tela[i]);
			// 19 cars, 6 coin packs; 5 parts a list, as far as the price list precoOutros goes.
			for (int p = 1; p <= (i == 1 ? 19 : i == 3 ? 6 : 5); p++)
			{
				GameObject item = Obj(page[i] + " " + p, list[i].gameObject);
				// Only car items carry an IdentificadorCarro, with IdCar running 1 to 19.
				if (i == 1) item.AddComponent<IdentificadorCarro>().IdCar = p;
			}
			list[i].gameObject.AddComponent<DragablePanels>().direcao = DragablePanels.dir.Y;
			sobe[i] = Add<UIButton>("Sobe", tela[i]).gameObject;
			desce[i] = Add<UIButton>("Desce", tela[i]).gameObject;
		}
		// The unnumbered Sobe and Desce belong to suspension, number 2 to cars, and so on up to 7
		// for wheels.
		seta.Sobe = sobe[0]; seta.Sobe2 = sobe[1]; seta.Sobe3 = sobe[2]; seta.Sobe4 = sobe[3]; seta.Sobe5 = sobe[4]; seta.Sobe6 = sobe[5]; seta.Sobe7 = sobe[6];
		seta.Desce = desce[0]; seta.Desce2 = desce[1]; seta.Desce3 = desce[2]; seta.Desce4 = desce[3]; seta.Desce5 = desce[4]; seta.Desce6 = desce[5]; seta.Desce7 = desce[6];
		seta.Panelamortecedor = garage.Suspensionpanel = list[0];
		seta.Panelcarros = garage.carpanel = list[1];
		seta.Panelchassi = garage.chassipanel = list[2];
		seta.Panelcoin = garage.Coinspanel = list[3];
		seta.Panelmotor = garage.motorpanel = list[4];
		seta.Panelpneu = garage.tirepanel = list[5];
		seta.Panelroda = garage.wheelpanel = list[6];

		// Suspension and tire screens have separate front and rear equip labels. The car screen's
		// buy and price labels sit under their own objects, and the coin screen has only a price
		// label.
		garage.precoSus = Text("PRICE", tela[0]);
		garage.buySus = Text("BUY", tela[0]);
		garage.equipSus = Text("EQUIP FRONT", tela[0]);
		garage.equipSus2 = Text("EQUIP REAR", tela[0]);
		garage.BuycarBtn = Obj("BuycarBtn", tela[1]);
		garage.buyCar = Text("BUY", garage.BuycarBtn);
		garage.MoedaPrecoCar = Obj("MoedaPrecoCar", tela[1]);
		garage.precoCar = Text("PRICE", garage.MoedaPrecoCar);
		garage.equipCar = Text("EQUIP", tela[1]);
		garage.precoChassi = Text("PRICE", tela[2]);
		garage.buyChassi = Text("BUY", tela[2]);
		garage.equipChassi = Text("EQUIP", tela[2]);
		garage.precoCoins = Text("PRICE", tela[3]);
		garage.precoMotor = Text("PRICE", tela[4]);
		garage.buyMotor = Text("BUY", tela[4]);
		garage.equipMotor = Text("EQUIP", tela[4]);
		garage.precoTire = Text("PRICE", tela[5]);
		garage.buyTire = Text("BUY", tela[5]);
		garage.equipTire = Text("EQUIP FRONT", tela[5]);
		garage.equipTire2 = Text("EQUIP REAR", tela[5]);
		garage.precoWheel = Text("PRICE", tela[6]);
		garage.buyWheel = Text("BUY", tela[6]);
		garage.equipWheel = Text("EQUIP", tela[6]);

		// The coin store: packs bought through the billing plug-in, free coins from the offer wall.
		SpriteText earned = Text("earnedMessage", Child(screens.gameObject, "EARNED COINS"));
		foreach (string coins in new string[] { "GET COINS", "GET COINS2" })
		{
			// Each GET COINS panel gets its own CheckEarnedCoins, pointed at the same label and
			// screen manager.
			CheckEarnedCoins check = Child(screens.gameObject, coins).AddComponent<CheckEarnedCoins>();
			check.earnedMsg = earned;
			check.panelManager = screens;
		}
		MenuStore store = Add<MenuStore>("MenuStore");
		store.store_android = store.gameObject.AddComponent<MenuStore_Android>();
		// MenuStore and its Android part point at each other. The store shares the earned label
		// and the screens with the coin checks.
		store.store_android.store = store;
		store.panelManager = screens;
		store.earnedMessage = earned;
		garage.store = store;
		Add<BillingFacadeObject>("Billing");
	}
}
