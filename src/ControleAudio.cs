/*
 * Holds the music and effect audio sources and sets their volumes from the settings. Start loads
 * volumefx and volumemusic from PlayerPrefs into MainScript and applies them. PlayerPrefs.GetFloat
 * returns 0 for a key that was never saved, which gives silence. Update mutes everything when time
 * scale reaches 0 and restores the saved volumes when it rises again. The paused flag makes each
 * change happen once per transition rather than every frame.
 */
using UnityEngine;

public class ControleAudio : MonoBehaviour {

	public AudioSource[] musicas;
	public AudioSource[] efeitos;

	private bool paused = false;
	public static ControleAudio caudio;


	/// <summary>
	/// Searches the scene for an instance only while none is stored; Start also stores the
	/// instance, so later calls return it directly.
	/// </summary>
	public static ControleAudio getInstance () {
		if(!caudio)
			caudio = (ControleAudio)FindObjectOfType (typeof (ControleAudio));
		return caudio;
	}

	/// <summary>
	/// Each call copies the array into a new one with one extra slot, so adding n sources costs n
	/// copies.
	/// </summary>
	public void addSoundFx(AudioSource a){
		a.volume = MainScript.volumefx;
		AudioSource[] tmp = new AudioSource[efeitos.Length+1];
		System.Array.Copy(efeitos,tmp,efeitos.Length);
		tmp[efeitos.Length] = a;
		efeitos = tmp;
	}

	// Use this for initialization
	void Start () {
		caudio = this;
		MainScript.volumefx = PlayerPrefs.GetFloat("volumefx");
		MainScript.volumemusic = PlayerPrefs.GetFloat("volumemusic");

		foreach(AudioSource a in musicas){
			if(a)
			a.volume = MainScript.volumemusic;
		}
		foreach(AudioSource a in efeitos){
			if(a)
			a.volume = MainScript.volumefx;
		}

		paused = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale <= 0 && !paused){

			foreach(AudioSource a in musicas){
				if(a)
				a.volume = 0;
			}
		
			foreach(AudioSource a in efeitos){
				if(a)
				a.volume = 0;
			}

			paused = true;
		}

		if(Time.timeScale > 0 && paused){
			
			foreach(AudioSource a in musicas){
				if(a)
				a.volume = MainScript.volumemusic;
			}

			foreach(AudioSource a in efeitos){
				if(a)
				a.volume = MainScript.volumefx;
			}

			paused = false;
		}


	}
}
