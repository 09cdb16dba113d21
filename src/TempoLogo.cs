using UnityEngine;

public class TempoLogo : MonoBehaviour {
	
	public float tempoLogo;
	public bool ApareceLogo;
	public GameObject logoRc;
	
	
	
	
	
	public Camera Cam;
	
	void Start () {
		
	}
	
	
	
	
	
	
	
	
	// Update is called once per frame
	void Update () {
		// Logo runs once after more than five seconds.
		if(tempoLogo>5 && !ApareceLogo){
			Logo();
			ApareceLogo=true;
		}
		else{
			// Dividing by timeScale cancels time scaling; a timeScale of 0 would give infinity or
			// NaN.
			tempoLogo+=Time.deltaTime/Time.timeScale;	
		}
	}
	
	private void Logo(){
		
	}
	
	private void Menu(){
		
		LoadingScript.LoadNextLevel("Novidades");
		
		
	}
	
}
