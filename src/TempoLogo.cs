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
			// Dividing by timeScale cancels time scaling; at a timeScale of 0 (paused) the count
			// holds.
			tempoLogo+=Time.timeScale > 0f ? Time.deltaTime/Time.timeScale : 0f;	
		}
	}
	
	private void Logo(){
		
	}
	
	private void Menu(){
		
		LoadingScript.LoadNextLevel("Novidades");
		
		
	}
	
}
