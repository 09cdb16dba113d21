/*
 * Sends the player to the Win scene only while PosicaoWin is set and the stored win flag is not 1,
 * then stores 1; otherwise it loads Menu.
 */
using UnityEngine;

public class TelaWin : MonoBehaviour{


	public static bool PosicaoWin = false;
	private int win;
	public AudioSource som;
	void Start(){

	}
	
	void Update(){
		
	}
	
	private void goWin(){
		HUDController.backToScene = null;
		
	
		
	if(PosicaoWin&&!PlayerPrefs.GetInt("win").Equals(1)){
				PosicaoWin=false;
				// Keeps the audio object alive through the scene load.
				DontDestroyOnLoad(som.gameObject);	
			LoadingScript.LoadNextLevel("Win");
			PlayerPrefs.SetInt("win", 1);
		}
		else{
			LoadingScript.LoadNextLevel("Menu");
		}
	}
	
}
