/*
 * Drives a garage menu. Each frame, Update reads the name of panelmanager's current panel and
 * picks a car stat tier, either from the equipped car or from the car being browsed. It then fills
 * the grip, handling and speed sliders from the parts equipped in MainScript.Equipamentos, letting
 * the part shown in the open sub-panel stand in for its slot. Next it refreshes the price, BUY and
 * EQUIP labels from the ownership arrays in MainScript and shows the coin balance. Buy methods
 * compare MainScript.getGrana() with a price table, subtract coins and mark the part owned, or
 * open a get-coins panel when short. Equip methods store the chosen index in its Equipamentos slot
 * and rebuild the displayed car with IntanciaCar; part and price arrays are indexed by the 1-based
 * sub-panel index minus one.
 */
using UnityEngine;
/// <summary>
/// Garage screen: shows the equipped car and parts, previews stat bars for whatever the sub-panels
/// currently show, and handles buying and equipping with coins. Equipamentos slots used here: 0
/// car, 1 chassis, 2 wheel, 3 front tyre, 4 rear tyre, 5 front suspension, 6 rear suspension, 7
/// nitro, 8 engine.
/// </summary>
public class Garage : MonoBehaviour
{
	/// <summary>
	/// Each stat bar gets an integer score divided by 100f, so a score of 15 shows as 0.15.
	/// </summary>
	public UISlider grip;
	public UISlider handling;
	public UISlider speed;
	/// <summary>
	/// Car prices are indexed by car panel index minus one. setprice shows a 0 entry as FREE and
	/// clamps indexes past the end to the last entry.
	/// </summary>
	private uint[] precoCarros = new uint[]{0,10000,0,20000,0,30000,40000,40000,60000,60000,70000,90000,200000,300000,500000};
	/// <summary>
	/// Coin pack prices are only displayed here, through setprice; the purchase itself goes through
	/// store.BuyCoinPack.
	/// </summary>
	private uint[] precoMoedas = new uint[]{30000,70000,160000,350000,1000000,2000000};
	/// <summary>
	/// Chassis, wheel, tyre, engine and suspension all share this table, indexed by sub-panel index
	/// minus one, so the first entry of each part is free.
	/// </summary>
	private uint[] precoOutros = new uint[]{0,3000,10000,25000,50000};
	//Carro
	public UIPanelManager carpanel;
	public SpriteText precoCar;
	public SpriteText equipCar;	
	public SpriteText buyCar;	
	public GameObject BuycarBtn;
	public GameObject MoedaPrecoCar;
	//Amortecedor
	public UIPanelManager Suspensionpanel;
	public SpriteText precoSus;
	public SpriteText equipSus;
	public SpriteText equipSus2;	
	public SpriteText buySus;	
	//Wheel
	public UIPanelManager wheelpanel;
	public SpriteText precoWheel;
	public SpriteText equipWheel;	
	public SpriteText buyWheel;	
	//Pneu
	public UIPanelManager tirepanel;
	public SpriteText precoTire;
	public SpriteText equipTire;
	public SpriteText equipTire2;	
	public SpriteText buyTire;	
	//Motor
	public UIPanelManager motorpanel;
	public SpriteText precoMotor;
	public SpriteText equipMotor;	
	public SpriteText buyMotor;	
	//Chassi
	public UIPanelManager chassipanel;
	public SpriteText precoChassi;
	public SpriteText equipChassi;	
	public SpriteText buyChassi;	
	//Coins
	public UIPanelManager Coinspanel;
	public SpriteText precoCoins;
	public SpriteText Coins;
	//Player Coins
	public GameObject coinsPlayer;
	/// <summary>
	/// Start caches coinsPlayer's local position here. Update restores it after the get-coins and
	/// notification panels move the coin display to y -74.
	/// </summary>
	private Vector3 coinsPlayerPos;
	public GameObject CoinsBuy;
	public GameObject CarroPlayer;
	/// <summary>
	/// Car instance currently on display; each IntanciaCar call replaces it.
	/// </summary>
	public GameObject atual;
	/// <summary>
	/// Car prefabs, indexed by the car id stored in Equipamentos slot 0.
	/// </summary>
	public GameObject[] carrosplayers;
	public UIPanelManager panelmanager;
	public GameObject PlacaStatis;
	/// <summary>
	/// Name of the panel that was open when EnoughCoins ran; Backgetcoins brings that panel back.
	/// </summary>
	private string PanelAnterior;
	/// <summary>
	/// Car stat tier used in every stat formula. In the branches that compute sliders,
	/// StatisOutrosPanels (equipped car) or StatisPanelCar (browsed car) sets it in the same frame,
	/// before the sliders are computed.
	/// </summary>
	private int Equipamento0;
	public MenuStore store;
	 
     /// <summary>
     /// Sets the layer on obj and then, depth first, on every descendant, because a GameObject's
     /// layer does not carry over to its children.
     /// </summary>
     void SetLayerRecursively(GameObject obj, int newLayer) {
         obj.layer = newLayer;
         foreach (Transform child in obj.transform) {
             SetLayerRecursively(child.gameObject, newLayer);
         }
     }
	 
		/// <summary>
		/// Builds the displayed car first, then marks the starting items as owned: cars 0 to 2 and
		/// the first entry of each part array. These entries are set to true every time the screen
		/// starts, whatever MainScript held before.
		/// </summary>
		void Start () 
		{
			IntanciaCar();
			
			MainScript.Carenagem[0]=true;
			MainScript.Carenagem[1]=true;
			MainScript.Carenagem[2]=true;
			MainScript.Chassi[0]=true;
			MainScript.Motor[0]=true;
			MainScript.Roda[0]=true;
			MainScript.SuspF[0]=true;
			MainScript.SuspR[0]=true;
			MainScript.PneuF[0]=true;
			MainScript.PneuR[0]=true;
			
			// Music volume comes from the setting stored in MainScript.
			this.audio.volume = MainScript.volumemusic;
			
			coinsPlayerPos = coinsPlayer.transform.localPosition;
		}
		
		/// <summary>
		/// Replaces the displayed car with a fresh copy of the prefab for the equipped car id. The
		/// body and the rigidbody under the child named anteninha are made kinematic so physics
		/// does not move them. The copy is scaled by 5, put on layer 9 with all its children, and
		/// parented to CarroPlayer so the turn in Update rotates it. The IACar component is then
		/// removed from the copy. Every Equip method calls this after changing its slot.
		/// </summary>
		public void IntanciaCar() 
		{
			// Destroy takes effect at the end of the frame, so the old car still exists when the
			// new one is created.
			Destroy(atual);
			atual = (GameObject) Instantiate(carrosplayers[MainScript.Equipamentos[0]],CarroPlayer.transform.position,CarroPlayer.transform.localRotation);
			IACar scriptf = (IACar) atual.GetComponent("IACar"); 
			atual.rigidbody.isKinematic =true;
			atual.transform.FindChild("anteninha").GetComponentInChildren<Rigidbody>().isKinematic=true;
			atual.transform.localScale *=5f;
			SetLayerRecursively(atual, 9);
			atual.transform.parent = CarroPlayer.transform;
			Destroy(scriptf);
		}
	
		/// <summary>
		/// Writes the price for a 1-based panel index: pr[index-1], or FREE when that entry is 0.
		/// An index above pr.Length is clamped; for example, index 7 on the 5-entry precoOutros
		/// reads pr[4], which is 50000.
		/// </summary>
		void setprice(SpriteText preco, int index, uint[] pr) 
		{
			if (index>pr.Length) 
			{
				index=pr.Length;
			}
			preco.Text = pr[index-1]>0? ""+pr[index-1] : "FREE";
		}
		
		/// <summary>
		/// Sets buy to BOUGHT in green when b[index] is true, otherwise BUY in red. Sets equip to
		/// EQUIPED in green when Equipamentos[equipindex] equals index, otherwise EQUIP in red.
		/// Here index is 0-based.
		/// </summary>
		void setLabels(SpriteText buy, SpriteText equip, bool[] b, int index, int equipindex) 
		{
			buy.Text = b[index] ? "BOUGHT" : "BUY"; 
			buy.color = b[index] ? Color.green : Color.red;
			equip.Text = MainScript.Equipamentos[equipindex] == index ? "EQUIPED" : "EQUIP";
			equip.color = MainScript.Equipamentos[equipindex] == index ? Color.green : Color.red;
		}
		
		/// <summary>
		/// Each frame: turn the car; then, by current panel name, update the stat tier, sliders,
		/// stats board and coin display; then refresh every price and buy/equip label and the
		/// balance. Panels with any other name skip the middle step.
		/// </summary>
		void Update()
		{
			if(CarroPlayer)
			{
				// Multiplying by Time.deltaTime keeps the turn rate independent of frame rate.
				CarroPlayer.transform.RotateAround(atual.transform.up, Time.deltaTime / 6f);
			}
			if(panelmanager.CurrentPanel.name == "TELA_GARAGE")
			{
				// The main garage screen shows the equipped car, so the tier comes from the
				// equipped id.
				StatisOutrosPanels();
				PlacaStatis.SetActiveRecursively(true);
				if(MainScript.Equipamentos[0] < 15)
				{
					// Each term is an integer that truncates on its own before the /100f. With
					// chassis 0, tier 0 and engine 0: 1*45/5=9, 1*20/10=2 and 1*20/5=4, so speed
					// is 15/100, which is 0.15.
					speed.Value = ((MainScript.Equipamentos[1]+1)*45/5 + (Equipamento0+1)*20/10 + (MainScript.Equipamentos[8]+1)*20 / 5)/100f;
					handling.Value = ((MainScript.Equipamentos[8]+1)*37/5 + (MainScript.Equipamentos[2]+1)*25/5 + (Equipamento0+1)*24/10 )/100f;
					// With both tyres and both suspensions at 0 and tier 0: 2*34/10=6, 2*34/10=6
					// and 1*15/10=1, so grip is 0.13.
					grip.Value = ((MainScript.Equipamentos[3]+1 + (MainScript.Equipamentos[4]+1))*34/10 + (MainScript.Equipamentos[5]+1 + (MainScript.Equipamentos[6]+1))*34/10 + (Equipamento0+1)*15/10)/100f;
				}
				else if(MainScript.Equipamentos[0] == 15)
				{
					// Car ids 15 to 18 skip the part formula and get fixed slider values. These
					// are the same values the car panel shows for IdCar 16 to 19.
					speed.Value = 0.7f;
					handling.Value = 0.75f;
					grip.Value = 0.7f;
				}
				else if(MainScript.Equipamentos[0] == 16)
				{
					speed.Value = 0.75f;
					handling.Value = 0.80f;
					grip.Value = 0.72f;
				}
				else if(MainScript.Equipamentos[0] == 17)
				{
					speed.Value = 0.80f;
					handling.Value = 0.73f;
					grip.Value = 0.76f;
				}
				else if(MainScript.Equipamentos[0] == 18)
				{
					speed.Value = 0.85f;
					handling.Value = 0.88f;
					grip.Value = 0.80f;
				}
				// While the panel animates in or out, the stats board and coin display are hidden.
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					PlacaStatis.SetActiveRecursively(false);
					coinsPlayer.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					PlacaStatis.SetActiveRecursively(true);
					coinsPlayer.transform.localPosition  = coinsPlayerPos;
				}
			}
			else if(panelmanager.CurrentPanel.name == "TELA_AMORTECEDOR")
			{
				StatisOutrosPanels();
				PlacaStatis.SetActiveRecursively(true);
				
				speed.Value = ((MainScript.Equipamentos[1]+1)*45/5 + (Equipamento0+1)*20/10 + (MainScript.Equipamentos[8]+1)*20 / 5)/100f;
				handling.Value = ((MainScript.Equipamentos[8]+1)*37/5 + (MainScript.Equipamentos[2]+1)*25/5 + (Equipamento0+1)*24/10 )/100f;
				// The browsed suspension replaces both suspension terms. Its 1-based index i gives
				// i*34/5, which matches (s+1 + s+1)*34/10 for an equipped index s; index 1 gives 6
				// either way.
				grip.Value = ((MainScript.Equipamentos[3]+1 + (MainScript.Equipamentos[4]+1))*34/10 + Suspensionpanel.CurrentPanel.index*34/5 + (Equipamento0+1)*15/10)/100f;
				coinsPlayer.transform.localPosition  = coinsPlayerPos;
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					PlacaStatis.SetActiveRecursively(false);
					coinsPlayer.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					PlacaStatis.SetActiveRecursively(true);
				}
				
			}
			else if(panelmanager.CurrentPanel.name == "TELA_CARROS")
			{
				StatisPanelCar();
				PlacaStatis.SetActiveRecursively(true);
				// Car panel indices up to 15 use the part formula with the tier of the browsed
				// car.
				if(carpanel.CurrentPanel.index <= 15)
				{
					BuycarBtn.SetActiveRecursively(true);
					MoedaPrecoCar.SetActiveRecursively(true);
					speed.Value = ((MainScript.Equipamentos[1]+1)*45/5 + (Equipamento0+1)*20/10 + (MainScript.Equipamentos[8]+1)*20 / 5)/100f;
					handling.Value = ((MainScript.Equipamentos[8]+1)*37/5 + (MainScript.Equipamentos[2]+1)*25/5 + (Equipamento0+1)*24/10 )/100f;
					grip.Value = ((MainScript.Equipamentos[3]+1 + (MainScript.Equipamentos[4]+1))*34/10 + (MainScript.Equipamentos[5]+1 + (MainScript.Equipamentos[6]+1))*34/10 + (Equipamento0+1)*15/10)/100f;
					coinsPlayer.transform.localPosition  = coinsPlayerPos;
				}
				else
				{
					// Higher panels identify their car by IdCar and use fixed stats; the buy
					// button and price are hidden for them.
					int indexAtual = carpanel.CurrentPanel.GetComponent<IdentificadorCarro>().IdCar;
					BuycarBtn.SetActiveRecursively(false);
					MoedaPrecoCar.SetActiveRecursively(false);
					if(indexAtual == 16)
					{
						speed.Value = 0.7f;
						handling.Value = 0.75f;
						grip.Value = 0.7f;
					}
					else if(indexAtual == 17)
					{
						speed.Value = 0.75f;
						handling.Value = 0.80f;
						grip.Value = 0.72f;
					}
					else if(indexAtual == 18)
					{
						speed.Value = 0.80f;
						handling.Value = 0.73f;
						grip.Value = 0.76f;
					}
					else if(indexAtual == 19)
					{
						speed.Value = 0.85f;
						handling.Value = 0.88f;
						grip.Value = 0.80f;
					}
				}
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					PlacaStatis.SetActiveRecursively(false);
					coinsPlayer.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					PlacaStatis.SetActiveRecursively(true);
				}
			}
			else if(panelmanager.CurrentPanel.name == "TELA_CHASSI")
			{
				StatisOutrosPanels();
				PlacaStatis.SetActiveRecursively(true);
				
				// For the browsed chassis, the 1-based index equals equipped index plus one, so
				// this term lines up with the usual chassis term.
				speed.Value = (chassipanel.CurrentPanel.index*45/5 + (Equipamento0+1)*20/10 + (MainScript.Equipamentos[8]+1)*20 / 5)/100f;
				handling.Value = ((MainScript.Equipamentos[8]+1)*37/5 + (MainScript.Equipamentos[2]+1)*25/5 + (Equipamento0+1)*24/10 )/100f;
				grip.Value = ((MainScript.Equipamentos[3]+1 + (MainScript.Equipamentos[4]+1))*34/10 + (MainScript.Equipamentos[5]+1 + (MainScript.Equipamentos[6]+1))*34/10 + (Equipamento0+1)*15/10)/100f;
				coinsPlayer.transform.localPosition  = coinsPlayerPos;
				
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					PlacaStatis.SetActiveRecursively(false);
					coinsPlayer.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					PlacaStatis.SetActiveRecursively(true);
				}
			}
			else if(panelmanager.CurrentPanel.name == "TELA_COINS")
			{
				// This panel does not use the stats board: once the position is restored, the
				// board ends inactive.
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					coinsPlayer.SetActiveRecursively(false);
					PlacaStatis.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					PlacaStatis.SetActiveRecursively(true);
					coinsPlayer.transform.localPosition  = coinsPlayerPos;
					PlacaStatis.SetActiveRecursively(false);
				}
			}
			else if(panelmanager.CurrentPanel.name == "TELA_MOTOR")
			{
				StatisOutrosPanels();
				PlacaStatis.SetActiveRecursively(true);
				
				// The browsed engine's 1-based index replaces Equipamentos[8]+1 in both the speed
				// term and the handling term.
				speed.Value = ((MainScript.Equipamentos[1]+1)*45/5 + (Equipamento0+1)*20/10 + motorpanel.CurrentPanel.index*20 / 5)/100f;
				handling.Value = (motorpanel.CurrentPanel.index*37/5 + (MainScript.Equipamentos[2]+1)*25/5 + (Equipamento0+1)*24/10 )/100f;
				grip.Value = ((MainScript.Equipamentos[3]+1 + (MainScript.Equipamentos[4]+1))*34/10 + (MainScript.Equipamentos[5]+1 + (MainScript.Equipamentos[6]+1))*34/10 + (Equipamento0+1)*15/10)/100f;
				coinsPlayer.transform.localPosition  = coinsPlayerPos;
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					PlacaStatis.SetActiveRecursively(false);
					coinsPlayer.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					PlacaStatis.SetActiveRecursively(true);
				}
				
			}
			else if(panelmanager.CurrentPanel.name == "TELA_PNEUS")
			{
				StatisOutrosPanels();
				PlacaStatis.SetActiveRecursively(true);
				
				speed.Value = ((MainScript.Equipamentos[1]+1)*45/5 + (Equipamento0+1)*20/10 + (MainScript.Equipamentos[8]+1)*20 / 5)/100f;
				handling.Value = ((MainScript.Equipamentos[8]+1)*37/5 + (MainScript.Equipamentos[2]+1)*25/5 + (Equipamento0+1)*24/10 )/100f;
				// The browsed tyre index stands in for both tyre slots, in the same way the
				// suspension preview does.
				grip.Value = (tirepanel.CurrentPanel.index*34/5 + (MainScript.Equipamentos[5]+1 + (MainScript.Equipamentos[6]+1))*34/10 + (Equipamento0+1)*15/10)/100f;
				coinsPlayer.transform.localPosition  = coinsPlayerPos;
				
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					PlacaStatis.SetActiveRecursively(false);
					coinsPlayer.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					PlacaStatis.SetActiveRecursively(true);
				}
				
			}
			else if(panelmanager.CurrentPanel.name == "TELA_RODAS")
			{
				StatisOutrosPanels();
				PlacaStatis.SetActiveRecursively(true);
				speed.Value = ((MainScript.Equipamentos[1]+1)*45/5 + (Equipamento0+1)*20/10 + (MainScript.Equipamentos[8]+1)*20 / 5)/100f;
				// The browsed wheel index stands in for Equipamentos[2]+1, in handling only.
				handling.Value = ((MainScript.Equipamentos[8]+1)*37/5 + wheelpanel.CurrentPanel.index*25/5 + (Equipamento0+1)*24/10 )/100f;
				grip.Value = ((MainScript.Equipamentos[3]+1 + (MainScript.Equipamentos[4]+1))*34/10 + (MainScript.Equipamentos[5]+1 + (MainScript.Equipamentos[6]+1))*34/10 + (Equipamento0+1)*15/10)/100f;
				coinsPlayer.transform.localPosition  = coinsPlayerPos;
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					PlacaStatis.SetActiveRecursively(false);
					coinsPlayer.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					PlacaStatis.SetActiveRecursively(true);
				}
				
			}
			else if(panelmanager.CurrentPanel.name == "GET COINS" || panelmanager.CurrentPanel.name == "GET COINS2")
			{
				// These coin panels drop the coin display to local y -74 and hide the stats board.
				// The earlier branches that reset coinsPlayerPos put the display back.
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					coinsPlayer.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					coinsPlayer.transform.localPosition  = new Vector3(coinsPlayerPos.x,-74,coinsPlayerPos.z);
					PlacaStatis.SetActiveRecursively(false);
				}
			}
			else if(panelmanager.CurrentPanel.name == "EARNED COINS")
			{
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					coinsPlayer.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					coinsPlayer.transform.localPosition  = new Vector3(coinsPlayerPos.x,-74,coinsPlayerPos.z);
					PlacaStatis.SetActiveRecursively(false);
				}
			}
			else if(panelmanager.CurrentPanel.name == "BUYING NOTIFICATION")
			{
				if(panelmanager.CurrentPanel.IsTransitioning)
				{
					coinsPlayer.SetActiveRecursively(false);
				}
				else
				{
					coinsPlayer.SetActiveRecursively(true);
					coinsPlayer.transform.localPosition  = new Vector3(coinsPlayerPos.x,-74,coinsPlayerPos.z);
					PlacaStatis.SetActiveRecursively(false);
				}
			}
			// The labels below refresh every frame for each sub-panel that has a current panel,
			// whichever top panel is open.
			if(carpanel.CurrentPanel)
			{
				setprice(precoCar, carpanel.CurrentPanel.index, precoCarros);
			}
			if(carpanel.CurrentPanel)
			{
				// Cars are looked up by IdCar minus one, both for ownership and for comparison
				// with the equipped id in slot 0.
				setLabels(buyCar,equipCar, MainScript.Carenagem, carpanel.CurrentPanel.GetComponent<IdentificadorCarro>().IdCar - 1, 0);
			}
			if(Suspensionpanel.CurrentPanel)
			{
				setprice(precoSus, Suspensionpanel.CurrentPanel.index, precoOutros);
			}
			if(Suspensionpanel.CurrentPanel)
			{
				// Front and rear suspension share one panel and one buy label. The rear call below
				// writes buySus last, so that label shows whether the rear part is owned.
				setLabels(buySus,equipSus, MainScript.SuspF, Suspensionpanel.CurrentPanel.index-1,5);
			}
			
			if(Suspensionpanel.CurrentPanel)
			{
				setLabels(buySus,equipSus2, MainScript.SuspR, Suspensionpanel.CurrentPanel.index-1, 6);
			}
			if(wheelpanel.CurrentPanel)
			{
				setprice(precoWheel, wheelpanel.CurrentPanel.index, precoOutros);
			}
			if(wheelpanel.CurrentPanel)
			{
				setLabels(buyWheel,equipWheel, MainScript.Roda, wheelpanel.CurrentPanel.index-1, 2);
			}
			if(tirepanel.CurrentPanel)
			{
				setprice(precoTire, tirepanel.CurrentPanel.index, precoOutros);
			}
			if(tirepanel.CurrentPanel)
			{
				// As with suspension, buyTire is written last by the rear call and so shows the
				// rear tyre's ownership.
				setLabels(buyTire,equipTire, MainScript.PneuF, tirepanel.CurrentPanel.index-1, 3);
			}
			if(tirepanel.CurrentPanel)
			{
				setLabels(buyTire,equipTire2, MainScript.PneuR, tirepanel.CurrentPanel.index-1, 4);
			}
			if(motorpanel.CurrentPanel)
			{
				setprice(precoMotor, motorpanel.CurrentPanel.index, precoOutros);
			}
			if(motorpanel.CurrentPanel)
			{
				setLabels(buyMotor, equipMotor, MainScript.Motor, motorpanel.CurrentPanel.index-1, 8);
			}
			if(chassipanel.CurrentPanel)
			{
				setprice(precoChassi, chassipanel.CurrentPanel.index, precoOutros);
			}
			if(chassipanel.CurrentPanel)
			{
				setLabels(buyChassi, equipChassi, MainScript.Chassi, chassipanel.CurrentPanel.index-1, 1);
			}
			if(Coinspanel.CurrentPanel)
			{
				setprice(precoCoins, Coinspanel.CurrentPanel.index, precoMoedas);
			}
			// The balance is read from MainScript every frame.
			Coins.Text = MainScript.getGrana()+"";
			
		}
		
		/// <summary>
		/// Turns the equipped car id into a stat tier. Ids 10 to 14 share tiers 0 to 4 with ids 0
		/// to 4, and ids 15 to 18 get tiers 10 to 13, as their car panels 16 to 19 do.
		/// </summary>
		void StatisOutrosPanels()
		{
			// An id outside 0 to 18 leaves Equipamento0 with its value from the last frame.
			if(MainScript.Equipamentos[0] == 0 || MainScript.Equipamentos[0] == 10)
			   Equipamento0 = 0;
			else if(MainScript.Equipamentos[0] == 1 || MainScript.Equipamentos[0] == 11)
				Equipamento0 = 1;
			else if(MainScript.Equipamentos[0] == 2 || MainScript.Equipamentos[0] == 12)
				Equipamento0 = 2;
			else if(MainScript.Equipamentos[0] == 3 || MainScript.Equipamentos[0] == 13)
				Equipamento0 = 3;
			else if(MainScript.Equipamentos[0] == 4 || MainScript.Equipamentos[0] == 14)
				Equipamento0 = 4;
			else if(MainScript.Equipamentos[0] == 5)
				Equipamento0 = 5;
			else if(MainScript.Equipamentos[0] == 6)
				Equipamento0 = 6;
			else if(MainScript.Equipamentos[0] == 7)
				Equipamento0 = 7;
			else if(MainScript.Equipamentos[0] == 8)
				Equipamento0 = 8;
			else if(MainScript.Equipamentos[0] == 9)
				Equipamento0 = 9;
			else if(MainScript.Equipamentos[0] >= 15 && MainScript.Equipamentos[0] <= 18)
				Equipamento0 = MainScript.Equipamentos[0] - 5;
		}
		/// <summary>
		/// Maps the car panel index to a stat tier. Panels 1 and 2 give tier 0, and each later pair
		/// up to 9 and 10 gives one tier more; panels 11 to 19 then give tiers 5 to 13. Any other
		/// index keeps the previous tier.
		/// </summary>
		void StatisPanelCar()
		{
			if(carpanel.CurrentPanel.index == 1 || carpanel.CurrentPanel.index == 2)
			   Equipamento0 = 0;
			else if(carpanel.CurrentPanel.index == 3 || carpanel.CurrentPanel.index == 4)
				Equipamento0 = 1;
			else if(carpanel.CurrentPanel.index == 5 || carpanel.CurrentPanel.index == 6)
				Equipamento0 = 2;
			else if(carpanel.CurrentPanel.index == 7 || carpanel.CurrentPanel.index == 8)
				Equipamento0 = 3;
			else if(carpanel.CurrentPanel.index == 9 || carpanel.CurrentPanel.index == 10)
				Equipamento0 = 4;
			else if(carpanel.CurrentPanel.index == 11)
				Equipamento0 = 5;
			else if(carpanel.CurrentPanel.index == 12)
				Equipamento0 = 6;
			else if(carpanel.CurrentPanel.index == 13)
				Equipamento0 = 7;
			else if(carpanel.CurrentPanel.index == 14)
				Equipamento0 = 8;
			else if(carpanel.CurrentPanel.index == 15)
				Equipamento0 = 9;
			else if(carpanel.CurrentPanel.index == 16)
				Equipamento0 = 10;
			else if(carpanel.CurrentPanel.index == 17)
				Equipamento0 = 11;
			else if(carpanel.CurrentPanel.index == 18)
				Equipamento0 = 12;
			else if(carpanel.CurrentPanel.index == 19)
				Equipamento0 = 13;
		}
		
		/// <summary>
		/// Equips the browsed car only if it is owned: stores IdCar minus one in slot 0, rebuilds
		/// the model and sends an ItemUsing event. An unowned car is ignored.
		/// </summary>
		void EquipCar()
		{
			int i =  carpanel.CurrentPanel.GetComponent<IdentificadorCarro>().IdCar - 1;
			if (!MainScript.Carenagem[i]) 
			{
				return;
		    }
			MainScript.Equipamentos[0] = i;
			IntanciaCar();
			SendStatistics.send("ItemUsing_Car"+i);
			
		}
		
		/// <summary>
		/// Each part equip method follows the same steps with its own panel, ownership array and
		/// slot. The index is the panel index minus one; an unowned part returns at once; otherwise
		/// the slot is set, the model rebuilt and an ItemUsing event sent with the index.
		/// </summary>
		void EquipChassi() 
		{
			int i = chassipanel.CurrentPanel.index-1;
			if (!MainScript.Chassi[chassipanel.CurrentPanel.index-1]) 
			{
				return;
		    }
			MainScript.Equipamentos[1] = chassipanel.CurrentPanel.index-1;
			IntanciaCar();
			SendStatistics.send("ItemUsing_Chassi"+i);
		}
		
		void EquipWheel() 
		{
			int i = wheelpanel.CurrentPanel.index - 1;
			if (!MainScript.Roda[wheelpanel.CurrentPanel.index-1]) 
			{
				return;
		    }
			MainScript.Equipamentos[2] = wheelpanel.CurrentPanel.index-1;
			IntanciaCar();
			SendStatistics.send("ItemUsing_Wheel"+i);
		}
		
		void EquipFrontTire() 
		{
			int i = tirepanel.CurrentPanel.index  - 1;
			print(tirepanel.CurrentPanel.index-1);
			if (!MainScript.PneuF[tirepanel.CurrentPanel.index-1]) 
			{
				return;
		    }
			MainScript.Equipamentos[3] = tirepanel.CurrentPanel.index-1;
			IntanciaCar();
			SendStatistics.send("ItemUsing_FrontTire"+i);
		}	
		
		/// <summary>
		/// Front and rear tyres are equipped separately from the same tyre panel, into slots 3 and
		/// 4.
		/// </summary>
		void EquipRearTire() 
		{
			int i = tirepanel.CurrentPanel.index - 1;
			if (!MainScript.PneuR[tirepanel.CurrentPanel.index-1]) 
			{
				return;
		    }
			MainScript.Equipamentos[4] = tirepanel.CurrentPanel.index-1;
			IntanciaCar();
			SendStatistics.send("ItemUsing_RearTire"+i);
		}	
		
		void EquipEngine() 
		{
			int i = motorpanel.CurrentPanel.index - 1;
			if (!MainScript.Motor[motorpanel.CurrentPanel.index-1]) 
			{
				return;
		    }
			MainScript.Equipamentos[8] = motorpanel.CurrentPanel.index-1;
			IntanciaCar();
			SendStatistics.send("ItemUsing_Engine"+i);
		}	
		
		/// <summary>
		/// The suspension slots, 5 and 6, also share one panel.
		/// </summary>
		void EquipFrontSuspencion() 
		{
			int i = Suspensionpanel.CurrentPanel.index - 1;
			if (!MainScript.SuspF[Suspensionpanel.CurrentPanel.index-1]) 
			{
				return;
		    }
			MainScript.Equipamentos[5] = Suspensionpanel.CurrentPanel.index-1;
			IntanciaCar();
			SendStatistics.send("ItemUsing_FrontSusp"+i);
		}
		void EquipRearSuspencion() 
		{
			int i = Suspensionpanel.CurrentPanel.index - 1;
			if (!MainScript.SuspR[Suspensionpanel.CurrentPanel.index-1]) 
			{
				return;
		    }
			MainScript.Equipamentos[6] = Suspensionpanel.CurrentPanel.index-1;
			IntanciaCar();
			SendStatistics.send("ItemUsing_RearSusp"+i);
		}	
		
		void Refill() 
		{
			
			// Costs 10 coins for each missing nitro unit. With nitro at 40, the refill costs 600.
			// With a full tank it costs 0, and the check always passes.
			uint refillCost = (uint)((100 - MainScript.Equipamentos[7]) * 10);
			
			// When coins are short nothing happens: unlike the buy methods, no get-coins panel
			// opens.
			if (refillCost <= MainScript.getGrana())
			{
				MainScript.subFromGrana(refillCost);
				MainScript.Equipamentos[7] = 100;
			}
		}
		
		void BuyCoins()
		{
			// The 1-based panel index is passed as is. The notification panel opens only when
			// BuyCoinPack returns true.
			if(store.BuyCoinPack(Coinspanel.CurrentPanel.index))
			{
				panelmanager.BringIn("BUYING NOTIFICATION");
			}
		}
		
		void BuyCarro()
		{
			int i = carpanel.CurrentPanel.GetComponent<IdentificadorCarro>().IdCar - 1;
			// An owned car or a failed purchase returns without an event.
			if (MainScript.Carenagem[i])
			{
				return;
			}
			// The price is looked up by car panel index minus one, while ownership above uses
			// IdCar minus one.
			if (MainScript.getGrana() >= precoCarros[carpanel.CurrentPanel.index-1])
			{
				MainScript.subFromGrana(precoCarros[carpanel.CurrentPanel.index-1]);
				MainScript.Carenagem[i] = true;
				
			}
			else 
			{
				EnoughCoins();
				return;
			}
			SendStatistics.send("ItemBought_Car"+i);
		}
		
		/// <summary>
		/// Part purchase: an owned part returns at once. With enough coins, the precoOutros price
		/// is subtracted, the part marked owned and an ItemBought event sent. Otherwise EnoughCoins
		/// opens the get-coins panel and no event is sent.
		/// </summary>
		void BuyChassi() 
		{
			int i = chassipanel.CurrentPanel.index - 1;
			if (MainScript.Chassi[chassipanel.CurrentPanel.index-1]) 
			{
				return;
			}
			if (MainScript.getGrana() >= precoOutros[chassipanel.CurrentPanel.index-1])
			{
				MainScript.subFromGrana(precoOutros[chassipanel.CurrentPanel.index-1]);
				MainScript.Chassi[chassipanel.CurrentPanel.index-1] = true;
			}
			else 
			{
				EnoughCoins();
				return;
			}
			SendStatistics.send("ItemBought_Chassi"+i);
		}
		
		void BuyEngine() 
		{
			int i = motorpanel.CurrentPanel.index - 1;
			if (MainScript.Motor[motorpanel.CurrentPanel.index-1]) 
			{
				return;
			}
			if (MainScript.getGrana() >= precoOutros[motorpanel.CurrentPanel.index-1])
			{
				MainScript.subFromGrana(precoOutros[motorpanel.CurrentPanel.index-1]);
				MainScript.Motor[motorpanel.CurrentPanel.index-1] = true;
			}
			else 
			{
				EnoughCoins();
				return;
			}
			SendStatistics.send("ItemBought_Engine"+i);
		}
		
		void BuyWheel() 
		{
			int i = wheelpanel.CurrentPanel.index -1;
			if (MainScript.Roda[wheelpanel.CurrentPanel.index-1]) 
			{
				return;
			}
			if (MainScript.getGrana() >= precoOutros[wheelpanel.CurrentPanel.index-1])
			{
				MainScript.subFromGrana(precoOutros[wheelpanel.CurrentPanel.index-1]);
				MainScript.Roda[wheelpanel.CurrentPanel.index-1] = true;
			}
			else 
			{
				EnoughCoins();
				return;
			}
			SendStatistics.send("ItemBought_Wheel"+i);
		}
	
		
		/// <summary>
		/// Tyres are bought as a front and rear pair for one price, and coins are taken only when
		/// neither is owned. If one is already owned, the balance must still cover the price, but
		/// the missing one is granted without charge.
		/// </summary>
		void BuyTire() 
		{
			int i = tirepanel.CurrentPanel.index - 1;
			if (MainScript.PneuF[tirepanel.CurrentPanel.index-1] && MainScript.PneuR[tirepanel.CurrentPanel.index-1]) 
			{
				return;
			}
			if (MainScript.getGrana() >= precoOutros[tirepanel.CurrentPanel.index-1])
			{
				if (!MainScript.PneuF[tirepanel.CurrentPanel.index-1] && !MainScript.PneuR[tirepanel.CurrentPanel.index-1]) 
				{
					MainScript.subFromGrana(precoOutros[tirepanel.CurrentPanel.index-1]);
				}
				MainScript.PneuF[tirepanel.CurrentPanel.index-1] = true;
				MainScript.PneuR[tirepanel.CurrentPanel.index-1] = true;
			} 
			else 
			{
				EnoughCoins();
				return;
			}
			SendStatistics.send("ItemBought_Tire"+i);
		}

		
		/// <summary>
		/// Follows the same pair rule as BuyTire, over SuspF and SuspR.
		/// </summary>
		void BuySuspension() 
		{
			int i = Suspensionpanel.CurrentPanel.index - 1;
			if (MainScript.SuspF[Suspensionpanel.CurrentPanel.index-1] && MainScript.SuspR[Suspensionpanel.CurrentPanel.index-1]) 
			{
				return;
			}
			if (MainScript.getGrana() >= precoOutros[Suspensionpanel.CurrentPanel.index-1])
			{
				if (!MainScript.SuspF[Suspensionpanel.CurrentPanel.index-1] && !MainScript.SuspR[Suspensionpanel.CurrentPanel.index-1]) 
				{
					MainScript.subFromGrana(precoOutros[Suspensionpanel.CurrentPanel.index-1]);
				}
				MainScript.SuspF[Suspensionpanel.CurrentPanel.index-1] = true;
				MainScript.SuspR[Suspensionpanel.CurrentPanel.index-1] = true;
			}
			else 
			{
				EnoughCoins();
				return;
			}
			SendStatistics.send("ItemBought_Suspension"+i);
		}
		/// <summary>
		/// Logs a statistics event, then opens the Tapjoy offer wall.
		/// </summary>
		void FreeCoins()
		{
			SendStatistics.send("Tapjoy_ShowOffers");
			TapjoyController.ShowOffers();
		}
		/// <summary>
		/// Shows the notification panel first, then asks the Android store to restore purchases.
		/// </summary>
		void RestorePurchases()
		{
			panelmanager.BringIn("BUYING NOTIFICATION");
			store.store_android.restorePurchases();
		}
		/// <summary>
		/// Reloads the Garage level through LoadingScript when any purchase was restored; otherwise
		/// does nothing.
		/// </summary>
		void RestoredPurchasesOK()
		{
			if(MenuStore_Android.HadAnyPurchasesRestored())
			{
				LoadingScript.LoadNextLevel("Garage");
			}
			
		}
		/// <summary>
		/// iPhone builds open TELA_COINS; other platforms open GET COINS.
		/// </summary>
		void GetCoins()
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				panelmanager.BringIn("TELA_COINS");
			}
			else
			{
				panelmanager.BringIn("GET COINS");
			}
		}
		/// <summary>
		/// Saves the current panel name before switching so Backgetcoins can return to it. iPhone
		/// builds get GET COINS3, other platforms GET COINS2.
		/// </summary>
		void EnoughCoins()
		{
			PanelAnterior = panelmanager.CurrentPanel.name;
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				panelmanager.BringIn("GET COINS3");
			}
			else
			{
				panelmanager.BringIn("GET COINS2");
			}
		}
		/// <summary>
		/// Returns to the panel that EnoughCoins saved.
		/// </summary>
		void Backgetcoins()
		{
			panelmanager.BringIn(PanelAnterior);
		}
}
