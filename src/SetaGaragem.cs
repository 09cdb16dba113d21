/*
 * Runs the garage screen's navigation. Each frame it shows or hides an up arrow and a down arrow
 * for each of seven part panels, based on the panel's current index. The upper limits come from
 * child counts taken once in Start. Escape returns any listed sub-panel to TELA_GARAGE. From
 * TELA_GARAGE itself, Escape saves the shared equipment state and loads the Menu scene.
 */
using UnityEngine;

public class SetaGaragem : MonoBehaviour {

	
	
	
	
	
	
	public UIPanelManager Panelamortecedor;
	public UIPanelManager Panelcarros;
	public UIPanelManager Panelchassi;
	public UIPanelManager Panelcoin;
	public UIPanelManager Panelmotor;
	public UIPanelManager Panelpneu;
	public UIPanelManager Panelroda;
	/// <summary>
	/// Static, so every instance shares this upper index for the car panel instead of a child
	/// count.
	/// </summary>
	public static int SeparaSpecialCar=15;	
	
	
	
	
		public UnityEngine.GameObject Desce;
		public UnityEngine.GameObject Sobe;
		
		public UnityEngine.GameObject Desce2;
		public UnityEngine.GameObject Sobe2;
	
		public UnityEngine.GameObject Desce3;
		public UnityEngine.GameObject Sobe3;
	
		public UnityEngine.GameObject Desce4;
		public UnityEngine.GameObject Sobe4;
			
		public UnityEngine.GameObject Desce5;
		public UnityEngine.GameObject Sobe5;
	
		public UnityEngine.GameObject Desce6;
		public UnityEngine.GameObject Sobe6;
	
		public UnityEngine.GameObject Desce7;
		public UnityEngine.GameObject Sobe7;
		
		public UIPanelManager panelmanager;
	private int amortecedor;
	private int carros;
	private int chassi;
	private int coin;
	private int motor;
	private int pneu;
	private int roda;
		

		
		
		/// <summary>
		/// Child counts are read once here. Children added to a panel later do not move its arrow
		/// limits.
		/// </summary>
		void Start () {
			
		amortecedor = Panelamortecedor.transform.GetChildCount();
		carros = Panelcarros.transform.GetChildCount();
		chassi = Panelchassi.transform.GetChildCount();
		coin = Panelcoin.transform.GetChildCount();
		motor = Panelmotor.transform.GetChildCount();
		pneu = Panelpneu.transform.GetChildCount();
		roda = Panelroda.transform.GetChildCount();
		
		
		
		
		
	
		}
	
	
		void Update () {
			
		// The up arrow hides at the last index and the down arrow at index 1. Example: 6 children
		// hide Sobe at index 6.
		if(Panelamortecedor.CurrentPanel.index == amortecedor)
		
		
		Sobe.SetActiveRecursively (false);
		else
			
		Sobe.SetActiveRecursively (true);
		
		if(Panelamortecedor.CurrentPanel.index == 1)
		Desce.SetActiveRecursively (false);
		else
		Desce.SetActiveRecursively (true);
		
		// The car panel stops at SeparaSpecialCar (15), not at its child count.
		if(Panelcarros.CurrentPanel.index == SeparaSpecialCar)
			
		Sobe2.SetActiveRecursively (false);
		else
			
		Sobe2.SetActiveRecursively (true);
		
		if(Panelcarros.CurrentPanel.index == 1)
			
		Desce2.SetActiveRecursively (false);
		else
			
		Desce2.SetActiveRecursively (true);
			
		if(Panelchassi.CurrentPanel.index == chassi)
			
		Sobe3.SetActiveRecursively (false);
		else
			
		Sobe3.SetActiveRecursively (true);
		
		if(Panelchassi.CurrentPanel.index == 1)
			
		Desce3.SetActiveRecursively (false);
		else
			
		Desce3.SetActiveRecursively (true);
			
			
		if(Panelcoin.CurrentPanel.index == coin)
			
		Sobe4.SetActiveRecursively (false);
		else
			
		Sobe4.SetActiveRecursively (true);
		
		if(Panelcoin.CurrentPanel.index == 1)
			
		Desce4.SetActiveRecursively (false);
		else
			
		Desce4.SetActiveRecursively (true);
			
			
		if(Panelmotor.CurrentPanel.index == motor)
			
		Sobe5.SetActiveRecursively (false);
		else
			
		Sobe5.SetActiveRecursively (true);
		
		if(Panelmotor.CurrentPanel.index == 1)
			
		Desce5.SetActiveRecursively (false);
		else
			
		Desce5.SetActiveRecursively (true);
		
		
		
		
		// Tires and wheels stop one below their child count. Example: 6 children hide Sobe6 at
		// index 5.
		if(Panelpneu.CurrentPanel.index == pneu-1)
			
		Sobe6.SetActiveRecursively (false);
		else
			
		Sobe6.SetActiveRecursively (true);
		
			
		if(Panelpneu.CurrentPanel.index == 1)
			
		Desce6.SetActiveRecursively (false);
		else
			
		Desce6.SetActiveRecursively (true);
		
		
		
		
		if(Panelroda.CurrentPanel.index == roda-1)
			
		Sobe7.SetActiveRecursively (false);
		else
			
		Sobe7.SetActiveRecursively (true);
		
			if(Panelroda.CurrentPanel.index == 1)
			
		Desce7.SetActiveRecursively (false);
		else
			
		Desce7.SetActiveRecursively (true);
		
		
		
		
		// Only the first matching panel name acts on a press. A panel not in the chain ignores
		// Escape.
		if(Input.GetKeyDown(KeyCode.Escape)){
	        	
	        		
	        		
	        		
	        		
	        		
	        		if(panelmanager.CurrentPanel.name== "TELA_AMORTECEDOR"){
	        			
	        			panelmanager.BringIn("TELA_GARAGE");
		        		
	        		}else
	        			if(panelmanager.CurrentPanel.name== "TELA_CARROS"){
	        			
	        			panelmanager.BringIn("TELA_GARAGE");
		        		
	        		}else
	        			if(panelmanager.CurrentPanel.name== "TELA_CHASSI"){
	        			
	        			panelmanager.BringIn("TELA_GARAGE");
		        		
	        		}else
	        			if(panelmanager.CurrentPanel.name== "TELA_COINS"){
	        			
	        			panelmanager.BringIn("TELA_GARAGE");
		        	
	        		}else
	        			if(panelmanager.CurrentPanel.name== "TELA_MOTOR"){
	        			
	        			panelmanager.BringIn("TELA_GARAGE");
		        		
	        		}else
	        			if(panelmanager.CurrentPanel.name== "TELA_PNEUS"){
	        			
	        			panelmanager.BringIn("TELA_GARAGE");
		        		
	        		}else
	        			if(panelmanager.CurrentPanel.name== "TELA_RODAS"){
	        			
	        			panelmanager.BringIn("TELA_GARAGE");
		        		
		        	}else
			        	if(panelmanager.CurrentPanel.name== "EARNED COINS"||
			        		panelmanager.CurrentPanel.name== "GET COINS"||
			        		panelmanager.CurrentPanel.name== "BUYING NOTIFICATION"){
		        			
		        			panelmanager.BringIn("TELA_GARAGE");
			        		
		        		}else
		        			if(panelmanager.CurrentPanel.name== "TELA_GARAGE"){
		        			
		        			// Leaving the garage saves the game state before the scene changes.
		        			menu();
			        		
		        	}
		        		
		   }
		}
	private void menu(){
		
		// Every array and value is written before LoadNextLevel, so the Menu scene can read the
		// saved equipment, unlocks and money.
		PlayerPrefsX.SetIntArray("Equipamentos",MainScript.Equipamentos);
		PlayerPrefs.SetInt("Nitro",MainScript.Equipamentos[7]);
		PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
		PlayerPrefsX.SetBoolArray("Chassi",MainScript.Chassi);
		PlayerPrefsX.SetBoolArray("Motor",MainScript.Motor);
		PlayerPrefsX.SetBoolArray("Roda",MainScript.Roda);
		PlayerPrefsX.SetBoolArray("PneuF",MainScript.PneuF);
		PlayerPrefsX.SetBoolArray("PneuR",MainScript.PneuR);
		PlayerPrefsX.SetBoolArray("SuspF",MainScript.SuspF);
		PlayerPrefsX.SetBoolArray("SuspR",MainScript.SuspR);



		// The cast to int drops any fraction of the money value.
		PlayerPrefs.SetInt("grana", (int)MainScript.getGrana());




		LoadingScript.LoadNextLevel("Menu");
	}
	
}
