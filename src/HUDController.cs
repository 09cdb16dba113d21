/*
 * Runs the in-race HUD and the end-of-race results. Each frame Update copies speed, lap, lap times
 * and position from the player's Car and OficialTimer into the widgets and, until the finish,
 * handles the Pause and Camera buttons. On the first finished frame a block guarded by check pays
 * the place prize, decides whether the next track is offered and saves records to PlayerPrefs;
 * later frames refill the results table from PositionControl.CarrosT. Pause sets Time.timeScale to
 * zero, and every resume or scene change restores the value saved in Start.
 */
using UnityEngine;
// as funcoes da hud que fica ao longo das pistas
public class HUDController : MonoBehaviour
{
	/// <summary>
	/// Static, so it outlives scene loads; Quit loads this scene instead of Menu when it is set,
	/// then clears it.
	/// </summary>
	public static string backToScene = null;
	public int position;
	public UISlider velocimeterdigi;
	public UISlider acelerador;
	public UISlider volante;
	public Transform volantinho;

	public SpriteText Nitro;
	public SpriteText Lap;
	public SpriteText Position;

	public SpriteText TotalTime;
	public SpriteText BestLap;
	public SpriteText CurrLap;

	public UIButton botao;
	public SpriteText colocacao;
	public GameObject loser;
	public UIPanelManager manager;
	public Car Playercar;
	public OficialTimer PlayerStatus;
	public SpriteText Money;

	public SpriteText[] posicoes;
	public SpriteText[] btimes;
	public SpriteText[] ttimes;

	public SpriteText cam1;
	public SpriteText cam2;
	public SpriteText cam3;

	public GameObject Dpad;

	public GameObject[] trofeu;
	public GameObject[] trofeuAnimacao;

	public FolowCar camscript;

	public GameObject controlb;

	/// <summary>
	/// Toggled by the Camera button: 0 goes to 1, and 1 or 2 go back to 0.
	/// </summary>
	private int camstate;

	public GameObject NextPista;

	public GameObject musicaVitoria;

	public GameObject zeemotebutton;

	public string LeaderboardID;

	public IACar carro;
	
	private bool onetime;

	// Referência a objetos
	public TrackEdPlayer trackEdPlayer;
	public NetworkRecords networkRecords;

	private OficialTimer[] ot;
	/// <summary>
	/// Total time of the car in position 1, used as the base for the other rows' gaps. It is set
	/// during the same scan, so rows scanned before the leader use the previous frame's value.
	/// </summary>
	private float firstplace;
	private PositionControl positionControl;
	/// <summary>
	/// Replaced in Start by the scene's starting time scale; UnPause, Quit, Next and Restart all
	/// put this value back.
	/// </summary>
	public float mytimescale = 5f;
	private bool check = true;

	public void StartBannerAdMob()
	{	
		// Returns at once in the scene named Editor or on any platform other than Android;
		// otherwise it gets the activity through a static Java call and has it show an
		// interstitial.
		if(Application.loadedLevelName == "Editor" || Application.platform != RuntimePlatform.Android) return;
		AndroidJavaClass activityClass = 
			new AndroidJavaClass("com.galbelor.rcchampions.RCActivity");
		AndroidJavaObject activity = 
			activityClass.CallStatic<AndroidJavaObject>("GetInstance_RCActivity");
		activity.Call("displayInterstitial");
	}
	
	public void CriaSolicitacaoDeAnuncio()
	{	
		if(Application.loadedLevelName == "Editor" || Application.platform != RuntimePlatform.Android) return;
		AndroidJavaClass activityClass = 
			new AndroidJavaClass("com.galbelor.rcchampions.RCActivity");
		AndroidJavaObject activity = 
			activityClass.CallStatic<AndroidJavaObject>("GetInstance_RCActivity");
		activity.Call("criaSolicitacaoDeAnuncio");
	}

	void Start ()
	{
		#region Códigos para anúncio
		// Funciona apenas em dispositivos Android
		CriaSolicitacaoDeAnuncio();
		#endregion
	
		mytimescale = Time.timeScale;
		onetime = true;
		camstate = 0;
		if (!positionControl) {
			positionControl = (PositionControl)FindObjectOfType (typeof(PositionControl));
		}
		if (MainScript.controle) {

		}
		if (trofeu.Length > 0) {
			foreach (GameObject t in trofeu) {
				t.SetActiveRecursively (false);
			}

		}
		if(loser!=null){
			loser.SetActiveRecursively (false);
		}
		if (Application.platform != RuntimePlatform.Android && !Application.isEditor) {
			Destroy (zeemotebutton);
		}
	}
	/// <summary>
	/// Formats the absolute gap between tempo and first as m:ss:cc, with a leading + when first is
	/// positive; hundredths are truncated, not rounded. Example: tempo 95.2 with first 83.456 gives
	/// a gap of 11.744, shown as +0:11:74.
	/// </summary>
	private string formatarTempo (float tempo, float first)
	{
		float tempoabs = Mathf.Abs (tempo - first);

		int seconds = Mathf.FloorToInt (tempoabs);
		int minutes = seconds / 60;
		int seconds1 = seconds % 60;
		int centi = Mathf.FloorToInt ((tempoabs - seconds) * 100);

		if (first > 0f) {
						return "+" + minutes + ":" + ((seconds1 < 10) ? "0" + seconds1 : "" + seconds1) + ":" + ((centi < 10) ? "0" + centi : "" + centi);
				} else {
						return minutes + ":" + ((seconds1 < 10) ? "0" + seconds1 : "" + seconds1) + ":" + ((centi < 10) ? "0" + centi : "" + centi);
				}


	}
	void Update () // atualiza todos os campos da hud
	{
	
		// Scenes without an OficialTimer only drive the speedometer, because everything below
		// needs PlayerStatus.
		if (PlayerStatus == null) {			//codigo para exibir o velocimetro nas outras cenas
			velocimeterdigi.Value = Playercar.velocity / 100;
			return;
		}

		// Input is ignored after the finish. A Pause press toggles on whether timeScale is exactly
		// zero and brings in the matching panel.
		if (!PlayerStatus.finish) {// pausa
			if (Input.GetButtonDown ("Pause")) {
				if (Time.timeScale == 0) {
					UnPause ();
				manager.BringIn ("PAI DO HUD");
				} else {
					Pause ();
					manager.BringIn ("TELA PAUSE");
				}
			}
			if (Input.GetButtonDown ("Camera")) {
				switch (camstate) {
				case 0:
					CAM2 ();
					break;
				case 1:
					CAM1 ();
					break;
				case 2:
					CAM1 ();
					break;
				}
			}
		}
		
		if (Playercar == null) {
			return;
		}
		if (PlayerStatus.finish) {
			
			NetworkRecords.bestLap = PlayerStatus.BestLapTime.ToString();
			
			if (check) {
				positionControl.sair ();
				manager.BringIn ("TELA VITORIA 01");
				if (PlayerStatus.position <= 3) {
					trofeu [PlayerStatus.position - 1].SetActiveRecursively (true);
					trofeu [PlayerStatus.position - 1].transform.FindChild("Music").audio.volume = MainScript.volumemusic;
				}
				// last is the final digit of the position and picks the suffix, e.g. position 2
				// gives 2nd Place; TelaWin.PosicaoWin is set when it is 1.
				int last = PlayerStatus.position % 10;
				string pos = "" + PlayerStatus.position;
				// Prize indexed by position minus one: 1st pays 500 and 4th pays 50. On
				// PistaPlayer the prize is only shown, not added.
				uint[] grana = { 500, 250, 150, 50 };
				Money.Text = grana [PlayerStatus.position - 1] + "";
				if (Application.loadedLevelName == "PistaPlayer") {

				} else {
					MainScript.addToGrana (grana [PlayerStatus.position - 1]);
				}
				PlayerPrefs.SetInt("grana", (int)MainScript.getGrana());
				// verifica se e a primeira colocacao
				TelaWin.PosicaoWin = last == 1;
				if (last == 1) {
					pos += "st Place";

					// aumenta o nivel de dificuldade parte1
					if (MainScript.IALevel < 1.4f && onetime) {
						// Each win adds 0.05 while the level is below 1.4, so 1.38 becomes 1.43;
						// onetime limits this to once per scene load.
						MainScript.IALevel += 0.05f;
						PlayerPrefs.SetFloat("IALevel",MainScript.IALevel);
						onetime = false;
					}
					musicaVitoria.SetActiveRecursively(true);
				} else if (last == 2) {
					pos += "nd Place";
				} else if (last == 3) {
					pos += "rd Place";
				} else {
					loser.SetActiveRecursively (true); 
					pos += "th Place";
					musicaVitoria.SetActiveRecursively(false);
				}
				// The next track is offered when the stored best placing is already 1 or this race
				// was won; the stored placing is read before it is updated below.
				if (Application.loadedLevelName != "PistaPlayer") {
					if (MainScript.Colocacoes [MainScript.getIndex(Application.loadedLevelName)] == 1 || last == 1) {
						NextPista.SetActiveRecursively (true);
					} else {
						NextPista.SetActiveRecursively (false);
					}
				}
				colocacao.Text = pos;
				// si não for track de player registar os records
				if (!MainScript.isPlayerTrack) {
					// Built-in tracks keep best placing, best lap and total time per track index,
					// with zero meaning no record. A new value replaces a missing or higher one,
					// and each array is then saved whole.
					int tracknumber = MainScript.getIndex (Application.loadedLevelName);
					if (MainScript.Colocacoes [tracknumber] == 0 || PlayerStatus.position < MainScript.Colocacoes [tracknumber]) {
						MainScript.Colocacoes [tracknumber] = PlayerStatus.position;
					}
					PlayerPrefsX.SetIntArray ("Colocacoes", MainScript.Colocacoes);
					//Melhores tempos
					if (MainScript.MelhoresTempos [tracknumber] == 0 || PlayerStatus.BestLapTime < MainScript.MelhoresTempos [tracknumber]) {
						MainScript.MelhoresTempos [tracknumber] = PlayerStatus.BestLapTime;
						// Only a positive lap is reported, as the lap time times 10000 cast to
						// int, e.g. 41.25 s becomes 412500.
						if (PlayerStatus.BestLapTime > 0) {
							OpenFeintController.ReportScore ((int)(PlayerStatus.BestLapTime * 10000.0f), BestLap.Text, LeaderboardID);
						}
					}
					PlayerPrefsX.SetFloatArray ("MelhoresTempos", MainScript.MelhoresTempos);
					//Tempos totais
					if (MainScript.TotalTempos [tracknumber] == 0 || PlayerStatus.TotalTime < MainScript.TotalTempos [tracknumber]) {
						MainScript.TotalTempos [tracknumber] = PlayerStatus.TotalTime;

					}
					PlayerPrefsX.SetFloatArray ("TotalTempos", MainScript.TotalTempos);
					// Adiciona Contagem
					SendStatistics.send("Played_"+Application.loadedLevelName);

				}else{
					// registra os records do player racing track
					MainScript.isPlayerTrack = false;
					// Player-made tracks keep records under the track name plus _recordBest or
					// _recordTime. A missing key or a stored zero takes this race's value;
					// otherwise only a lower time replaces it.
					if(PlayerPrefs.HasKey(MainScript.playerTrackName+"_recordBest")){
						if (PlayerPrefs.GetFloat(MainScript.playerTrackName+"_recordBest")==0 || PlayerStatus.BestLapTime < PlayerPrefs.GetFloat(MainScript.playerTrackName+"_recordBest")){
							PlayerPrefs.SetFloat(MainScript.playerTrackName+"_recordBest",PlayerStatus.BestLapTime);
						}
					}else{
						PlayerPrefs.SetFloat(MainScript.playerTrackName+"_recordBest",PlayerStatus.BestLapTime);
					}
					
					if(PlayerPrefs.HasKey(MainScript.playerTrackName+"_recordTime")){
						if (PlayerPrefs.GetFloat(MainScript.playerTrackName+"_recordTime")==0 || PlayerStatus.TotalTime < PlayerPrefs.GetFloat(MainScript.playerTrackName+"_recordTime")){
							PlayerPrefs.SetFloat(MainScript.playerTrackName+"_recordTime",PlayerStatus.TotalTime);
						}
					}else{
						PlayerPrefs.SetFloat(MainScript.playerTrackName+"_recordTime",PlayerStatus.TotalTime);
					}
					// Adiciona contagem
					SendStatistics.send("Played_"+Application.loadedLevelName);
				}
				// vitorias
				if (PlayerStatus.position == 1)
				{
					int vitorias = PlayerPrefs.GetInt("Vitorias",0) + 1;
					PlayerPrefs.SetInt("Vitorias",vitorias);
				}

				// Cleared last so that everything above runs on the first finished frame only.
				check=false;
			}			//QUANDO TERMINA, CHECK PARA NAO REPETIR UPDATE


			// The player's row is tinted red here and enlarged to 1.25 below; rows are addressed
			// by race position minus one, not by the loop index.
			posicoes [PlayerStatus.position - 1].color = Color.red;
			btimes [PlayerStatus.position - 1].color = Color.red;
			ttimes [PlayerStatus.position - 1].color = Color.red;
			ot = positionControl.CarrosT;
			for (int i=0; i<posicoes.Length; i++) {
				if (i >= ot.Length || ot [i] == null) {

					posicoes [i].gameObject.active = false;
					btimes [i].gameObject.active = false;
					ttimes [i].gameObject.active = false;
				} else {
					posicoes [i].gameObject.active = true;
					btimes [i].gameObject.active = true;
					ttimes [i].gameObject.active = true;
					string texto = ot [i].name;

					// Keeps the text before the first '(', e.g. Rival (Clone) becomes Rival with a
					// trailing space; a name without '(' makes Remove throw.
					texto = texto.Remove (texto.IndexOf ("("));

					if (ot [i] == PlayerStatus) {
						texto = "you";
						posicoes [PlayerStatus.position - 1].transform.localScale = new Vector3 (1.25f, 1.25f, 1.25f);
						btimes [PlayerStatus.position - 1].transform.localScale = new Vector3 (1.25f, 1.25f, 1.25f);
						ttimes [PlayerStatus.position - 1].transform.localScale = new Vector3 (1.25f, 1.25f, 1.25f);
					}
					if (ot[i].position == 1) {
						firstplace = ot [i].TotalTime;
					}
					posicoes [ot [i].position - 1].Text = ot [i].position + ". " + texto.ToUpper ();
					btimes [ot [i].position - 1].Text = HTRUtils.FmtTime (ot [i].BestLapTime);
					// The leader shows its own total time; every other row shows its gap to
					// firstplace.
					ttimes [ot [i].position - 1].Text = formatarTempo (ot [i].TotalTime, (ot [i].position==1)?0f:firstplace);
				}
			}
		}

		velocimeterdigi.Value = Playercar.velocity / 100;

		BestLap.Text = HTRUtils.FmtTime (PlayerStatus.BestLapTime);
		CurrLap.Text = HTRUtils.FmtTime (PlayerStatus.LapTime);
		Lap.Text = PlayerStatus.Laps.ToString();
		if (PlayerStatus.Laps > 0) {
			Position.Text = PlayerStatus.position.ToString ();
		} else {
			Position.Text = "1";
		}
		if (!MainScript.controle) {
		}
	}
	void Volante () // se esta ligado no touch, a interface fica no pad
	{
		
	}
	void CAM1 () // escolhe a camera
	{
		camstate = 0;
	}
	void CAM2 ()
	{
		camstate = 1;
	}
	void CAM3 ()
	{
		camstate = 2;
	}

	public void Control ()
	{
		if (MainScript.controle) {
			MainScript.controle = false;
			botao.Text = "Mouse";
		} else {
			MainScript.controle = true;
			botao.Text = "Keyboard/Joystic";
		}
		
	}
	// ----------------------------------------------------------------
	//funcao do botao quit
	void UnPause ()
	{
		Time.timeScale = mytimescale;
	}
	void Quit ()
	{
		// timeScale is global and could still be zero in the next scene, so it is restored first;
		// Equipamentos[7] is saved under the Nitro key.
		Time.timeScale = mytimescale;
		PlayerPrefs.SetInt("Nitro",MainScript.Equipamentos[7]);
		MainScript.isPlayerTrack = false;
		if (backToScene == null) {
			LoadingScript.LoadNextLevel("Menu");
		} else {
			LoadingScript.LoadNextLevel(backToScene);
			backToScene = null;
		}
	}
	void Pause ()
	{
		// Zero scale also halts IACar.FixedUpdate, which skips every step below scale 1.
		Time.timeScale = 0f;
	}
	void EscondeTrofeu ()
	{	
		StartBannerAdMob();
		foreach (GameObject cup in trofeuAnimacao) {
			cup.SetActiveRecursively(false);
		}
	}
	void Reset ()
	{
		if (carro.car.player) {
			carro.ReslotBtn();
		}
	}
	void Next ()
	{
		Time.timeScale = mytimescale;
		LoadingScript.LoadNextLevel(MainScript.getNext(Application.loadedLevelName));
	}
	void Restart ()
	{
		Time.timeScale = mytimescale;
		networkRecords.RestartServTrack();
		if(Application.loadedLevelName=="PistaPlayer"){
			trackEdPlayer.RestartPistasPlayersScene();
		}
		Application.LoadLevel (Application.loadedLevel);
	}
	void OpenFeintLeaderBoard ()
	{
		OpenFeintController.ViewLeaderBoard (LeaderboardID);
	}
	public void CheckIn(){
		HeyzapLib.checkin();
	}
}
