/*
 * Shows a like prompt with a coin reward on the main menu when at least two days have passed since
 * the last recorded day, until the player accepts. Start skips it for good once the FacebookLike
 * key exists. Otherwise it compares today with the stored day and month, and on the first run it
 * records today, so that first check gives 0. Update brings in the FACEBOOK panel once TELA_MENU
 * is the current panel.
 */
using UnityEngine;

public class FacebookLike : MonoBehaviour {
	
	public GameObject Face;
	
	public int moedasDadas;
	
	public UIPanelManager Manager;
	
		int diaAtual;
		int diaAnterior;
		int mesAnterior;
		
		bool shouldDisplay;
	/// <summary>
	/// Accepting pays moedasDadas into the saved balance and sets the key that stops future
	/// prompts.
	/// </summary>
	void OkBotao(){
		
		Manager.BringIn("TELA_MENU");
			MainScript.addToGrana((uint)moedasDadas);
			PlayerPrefs.SetInt("grana",(int)MainScript.getGrana());			
			PlayerPrefs.SetInt("FacebookLike", 1);		
	}
	
	/// <summary>
	/// Declining records today, so the prompt waits at least two more days.
	/// </summary>
	void cancel(){
		
		
		diaAnterior = System.DateTime.Now.Day;
		PlayerPrefs.SetInt("FBLike_Mostrou_Dia", diaAnterior);
		
		mesAnterior = System.DateTime.Now.Month;
		PlayerPrefs.SetInt("FBLike_Mostrou_Mes", mesAnterior);
	}
	
	void Start () { 
	
		if(PlayerPrefs.HasKey("FacebookLike")){
			Face.SetActiveRecursively(false);
		}
		else{
			diaAtual = System.DateTime.Now.Day;
			
			if(PlayerPrefs.HasKey("FBLike_Mostrou_Dia")){
				diaAnterior = PlayerPrefs.GetInt("FBLike_Mostrou_Dia");
				mesAnterior = PlayerPrefs.GetInt("FBLike_Mostrou_Mes");
			}else{
				diaAnterior = System.DateTime.Now.Day;
				PlayerPrefs.SetInt("FBLike_Mostrou_Dia", diaAnterior);
				
				mesAnterior = System.DateTime.Now.Month;
				PlayerPrefs.SetInt("FBLike_Mostrou_Mes", mesAnterior);
			}
			
			// Day numbers are subtracted, e.g. stored 3 and today 5 gives 2. The month-end cases
			// give 1, which stays below the threshold; any other later month adds the length of
			// the stored month, e.g. stored 30 April and today 3 May gives 3.
			int subtraiuDia = diaAtual - diaAnterior;
			
				if(diaAtual == 1 && diaAnterior == 31){
					subtraiuDia = 1;
				}
				else if(diaAtual == 1 && diaAnterior == 30 &&
				(mesAnterior == 4 || mesAnterior == 6 || mesAnterior == 9 || mesAnterior == 11) )
				{
					subtraiuDia = 1;
				}
				else if(diaAtual == 1 && diaAnterior == 28 && mesAnterior == 2)
				{
					subtraiuDia = 1;
				}
				else if(diaAtual == 1 && diaAnterior == 29 && mesAnterior == 2)
				{
					subtraiuDia = 1;
				}
				else if(System.DateTime.Now.Month != mesAnterior)
				{
					subtraiuDia += System.DateTime.DaysInMonth(System.DateTime.Now.Year, mesAnterior);
				}
				
				// A gap of one day is not enough; two or more raises the prompt.
				if(subtraiuDia >= 2){
					shouldDisplay = true;
				}
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(shouldDisplay && Manager.CurrentPanel.name == "TELA_MENU"){
			shouldDisplay = false;
			Manager.BringIn("FACEBOOK");
		}
		
	}
}
