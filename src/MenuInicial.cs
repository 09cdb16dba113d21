using UnityEngine;

/// <summary>
/// Main menu controller. It restores saved progress and settings into MainScript, shows the
/// selected car rotating, maps the Escape key to back navigation and loads the other scenes.
/// </summary>
public class MenuInicial : MonoBehaviour
{
	//nomes das cenas jogaveis
	public const string menu = "Menu";
	public const string edi = "Editor";
	public const string gar = "Garage";
	public const string nov = "TrackselectionNovice";
	public const string adv = "TrackselectionAdvanced";
	public const string pro = "TrackselectionPro";
	public const string play= "TrackselectionPlayer";
	public const string track= "PistaPlayer";
	public const string selectPistaPlayers = "SelectionPistasPlayers";
	public const string selectTrackDownloaded = "TrackselectionDownloaded";
	
	public static string PainelInicial = "TELA_titulo";
	
	// variaveis referentes ao menu principal
	public GameObject updateLockedBtn;
	public SpriteText updateLabel; 
	public AudioSource MusicaMenu;
	public AudioSource Fxefect;
	
	public GameObject CarroPlayer;
	public UISlider Musica;
	public UISlider FX;
	
	public SpriteText botao;//led de marcação do tipo de controle.
	public Transform credits;

	public Vector3 eixoderotacao;
	public GameObject[] carrosplayers;
	private GameObject atual;
	public UIPanelManager panelmanager;
	private bool About;
	
	public GameObject ZeemoteScript;
	public GameObject ZeemoteBotao;
	public GameObject BracoZeemote;
	
	public ShareTrackManager updateShareTrackManager;
	
	private void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;     
		foreach (Transform child in obj.transform)
			SetLayerRecursively (child.gameObject, newLayer);
	}
	
	public void StartBannerAdMob ()
	{
		AndroidJavaClass UnityPlayerActivity = new AndroidJavaClass("com.galbelor.rcchampions.RCActivity");
		AndroidJavaObject currentActivity = UnityPlayerActivity.CallStatic<AndroidJavaObject>("GetInstance_RCActivity");
		currentActivity.Call("displayInterstitial");
	}
	
	public void CriaSolicitacaoDeAnuncio ()
	{
		AndroidJavaClass UnityPlayerActivity = new AndroidJavaClass("com.galbelor.rcchampions.RCActivity");
		AndroidJavaObject currentActivity = UnityPlayerActivity.CallStatic<AndroidJavaObject>("GetInstance_RCActivity");
		currentActivity.Call("criaSolicitacaoDeAnuncio");
	}
	
	// Use this for initialization
	void Start ()
	{
		StartBannerAdMob();
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {  // No iPhone o zeemote nao e usado, ficam invisiveis.
			ZeemoteBotao.SetActiveRecursively(false);
			ZeemoteScript.SetActiveRecursively(false);
			BracoZeemote.SetActiveRecursively(false);			
		}
		// Coins are kept as uint but saved as int. A balance above int.MaxValue is stored as a
		// negative int, and the uint cast on reading gives back the same value.
		if(PlayerPrefs.HasKey("grana"))
			MainScript.setGrana((uint)PlayerPrefs.GetInt("grana"));
		else
		{
			MainScript.setGrana(0);
			PlayerPrefs.SetInt("grana",(int)MainScript.getGrana());
		}				
		// verifica se os valores que armazenam os tipos de controle existem, se existir ele atualiza se não coloca um valor padrão e salva no playerpref.
		if (PlayerPrefs.HasKey("ControleTipo")) { 
			// A saved value other than 1, 2 or 3 is kept in TipoControle, but none of the control
			// flags are set for it.
			MainScript.TipoControle = PlayerPrefs.GetInt ("ControleTipo");
			if (MainScript.TipoControle == 1) TouchControl ();
			else if (MainScript.TipoControle == 2) Digitalinput ();
			else if (MainScript.TipoControle == 3) Zeemote ();
		} else {
			TouchControl ();
		}
		
		// verifica se os valores de audio existem, se existir ele atualiza se não coloca um valor padrão e salva no playerpref.
		if (PlayerPrefs.HasKey ("volumefx")) {
			MainScript.volumefx = PlayerPrefs.GetFloat ("volumefx");
		} else {
			MainScript.volumefx = 1.0f;
			PlayerPrefs.SetFloat ("volumefx", MainScript.volumefx);
		}
		
		// verifica se os valores de audio existem, se existir ele atualiza se não coloca um valor padrão e salva no playerpref.
		if (PlayerPrefs.HasKey ("volumemusic")) {
			MainScript.volumemusic = PlayerPrefs.GetFloat ("volumemusic");
		} else {
			MainScript.volumemusic = 1.0f;
			PlayerPrefs.SetFloat ("volumemusic", MainScript.volumemusic);
		}
		
		// verifica se o vetor de colocações existe, se existir ele atualiza, se não coloca desbloqueado somente na de Race trasckby track.
		if (PlayerPrefs.HasKey ("Colocacoes")) {
			MainScript.Colocacoes = PlayerPrefsX.GetIntArray ("Colocacoes");
		} else {
			for (int i = 0; i < MainScript.Colocacoes.Length; i++) {
				MainScript.Colocacoes [i] = 0;
			}
			PlayerPrefsX.SetIntArray ("Colocacoes", MainScript.Colocacoes);
		}

		// verifica se o vetor de Melhores Tempos com valor setado ele insere os valores no vetor local, se não coloca um vetor inicial no playerpref.
		if (PlayerPrefs.HasKey ("MelhoresTempos")) {
			MainScript.MelhoresTempos = PlayerPrefsX.GetFloatArray ("MelhoresTempos");
			
		} else {
			for (int i = 0; i < MainScript.MelhoresTempos.Length; i++) {
				MainScript.MelhoresTempos [i] = 0f;
			}
			
			PlayerPrefsX.SetFloatArray ("MelhoresTempos", MainScript.MelhoresTempos);
		}

		// verifica se o vetor de Tempos Gerais existe com valor setado ele insere os valores no vetor local, se não coloca um vetor inicial no playerpref.
		if (PlayerPrefs.HasKey ("TotalTempos")) {
			MainScript.TotalTempos = PlayerPrefsX.GetFloatArray ("TotalTempos");

		} else {
			for (int i = 0; i < MainScript.MelhoresTempos.Length; i++) {
				MainScript.TotalTempos [i] = 0f;
			}
			PlayerPrefsX.SetFloatArray ("TotalTempos", MainScript.TotalTempos);
		}
		
		// verifica se o vetor de Carrocerias existe, se existir ele atualiza, se não colocar falso somente no primeiro carro.
		if (PlayerPrefs.HasKey ("Carenagem")) {
			MainScript.Carenagem = PlayerPrefsX.GetBoolArray ("Carenagem");
		} else {
			for (int i = 0; i < MainScript.Carenagem.Length; i++) {
				MainScript.Carenagem [i] = false;
			}
			PlayerPrefsX.SetBoolArray ("Carenagem", MainScript.Carenagem);
		}
		// verifica se o vetor de Chassi existe, se existir ele atualiza, se não colocar falso somente no primeiro carro.
		if (PlayerPrefs.HasKey ("Chassi")) {
			MainScript.Chassi = PlayerPrefsX.GetBoolArray ("Chassi");
		} else {
			for (int i = 0; i < MainScript.Chassi.Length; i++) {
				MainScript.Chassi [i] = false;
			}
			PlayerPrefsX.SetBoolArray ("Chassi", MainScript.Chassi);
		}
		MainScript.Motor = PlayerPrefs.HasKey ("Motor") ? PlayerPrefsX.GetBoolArray ("Motor") : new bool[MainScript.Motor.Length];

		// verifica se o vetor de Pneus de Roda existe, se existir ele atualiza, se não colocar falso somente no primeiro carro.
		if (PlayerPrefs.HasKey ("Roda")) {
			MainScript.Roda = PlayerPrefsX.GetBoolArray ("Roda");
		} else {
			for (int i = 0; i < MainScript.Roda.Length; i++) {
				MainScript.Roda [i] = false;
			}
			PlayerPrefsX.SetBoolArray ("Roda", MainScript.Roda);

		}

		// verifica se o vetor de Pneus de diantera existe, se existir ele atualiza, se não colocar falso somente no primeiro carro.
		if (PlayerPrefs.HasKey ("PneuF")) {
			MainScript.PneuF = PlayerPrefsX.GetBoolArray ("PneuF");
		} else {
			for (int i = 0; i < MainScript.PneuF.Length; i++) {
				MainScript.PneuF [i] = false;
			}
			PlayerPrefsX.SetBoolArray ("PneuF", MainScript.PneuF);

		}

		// verifica se o vetor de Pneus de tração existe, se existir ele atualiza, se não colocar falso somente no primeiro carro.
		if (PlayerPrefs.HasKey ("PneuR")) {
			MainScript.PneuR = PlayerPrefsX.GetBoolArray ("PneuR");
		} else {
			for (int i = 0; i < MainScript.PneuR.Length; i++) {
				MainScript.PneuR [i] = false;
			}
			PlayerPrefsX.SetBoolArray ("PneuR", MainScript.PneuR);

		}

		// verifica se o vetor de Suspensões dianteiras existe, se existir ele atualiza, se não colocar falso somente no primeiro carro.
		if (PlayerPrefs.HasKey ("SuspF")) {
			MainScript.SuspF = PlayerPrefsX.GetBoolArray ("SuspF");
		} else {
			for (int i = 0; i < MainScript.SuspF.Length; i++) {
				MainScript.SuspF [i] = false;
			}
			PlayerPrefsX.SetBoolArray ("SuspF", MainScript.SuspF);

		}

		// verifica se o vetor de Suspensões traseira existe, se existir ele atualiza, se não colocar falso somente no primeiro carro.
		if (PlayerPrefs.HasKey ("SuspR")) {
			MainScript.SuspR = PlayerPrefsX.GetBoolArray ("SuspR");
		} else {
			for (int i = 0; i < MainScript.SuspR.Length; i++) {
				MainScript.SuspR [i] = false;
			}
			PlayerPrefsX.SetBoolArray ("SuspR", MainScript.SuspR);

		}

		// verifica se o array de Equipamentos existe, se existir ele atualiza, se não colocar um valor máximo para as barras igual a um em todos os carro.
		if (PlayerPrefs.HasKey ("Equipamentos")) {
			MainScript.Equipamentos = PlayerPrefsX.GetIntArray ("Equipamentos");
		} else {
			for (int i = 0; i < MainScript.Equipamentos.Length; i++) {
				MainScript.Equipamentos [i] = 0;
			}
			PlayerPrefsX.SetIntArray ("Equipamentos", MainScript.Equipamentos);
		}
		
		// verifica se o valor do nitro existe, se existir essa parte recebe esse valor, se nao recebe o valor 0 e esse é salvo no playerpref.
		if (PlayerPrefs.HasKey ("Nitro")) {
			// Nitro is saved under its own key and overrides slot 7 of the array loaded just
			// above. This has to run after the Equipamentos load, or the array's slot 7 would win.
			MainScript.Equipamentos [7] = PlayerPrefs.GetInt ("Nitro");
		} else {
			MainScript.Equipamentos [7] = 0;
			PlayerPrefs.SetInt ("Nitro", MainScript.Equipamentos [7]);
		}
		
		// verifica se o valor do IALevel existe, se existir ele atualiza, se não coloca 0.6 como o padrão e salva no playerpref.
		if (PlayerPrefs.HasKey ("IALevel")) {
			MainScript.IALevel = PlayerPrefs.GetFloat ("IALevel");
		} else {
			MainScript.IALevel = 0.6f;
			PlayerPrefs.SetFloat ("IALevel", MainScript.IALevel);
		}
		

		string[] trackList = PlayerPrefsX.GetStringArray( "pistaNomes_downloaded", string.Empty, 0 );

		if (trackList.Length > 0) {
			int count  = 0;
			
			for (int i = 0; i < trackList.Length; i++) {
				// A "_tmp" key for a downloaded track means a newer version has already been
				// fetched and is waiting to be applied.
				if ( PlayerPrefs.HasKey("trackInfo_"+trackList[i]+"_tmp" ) )
				{
					count++;
				}
			}
			
			// The server version check runs only when no update is pending, so pending updates are
			// never requested again on top of themselves.
			if (count > 0)
			{
				UpdateStateButton(true, count);
			}
			else
			{
				UpdateStateButton(false, 0);
				// 'trackList' onde serão verificadas as versões
				string[] trackList_verify = new string[trackList.Length];
				
				for (int i = 0; i < trackList.Length; i++)
				{
					 CustomTrackInfo trackInfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_"+trackList[i]));
					
					 // Each entry is sent as "ID-Version". For example, track ID 42 at version 3
					 // becomes "42-3".
					 trackList_verify[ i ] = ""+trackInfo.TrackID+"-"+trackInfo.TrackVersion;
				}
				
				updateShareTrackManager.RequestCheckTrackVersions( trackList_verify, MainScript.PLATFORM, MainScript.VERSION );
			}
		}
		else
		{
			UpdateStateButton(false, 0);
		}
		
		// The title panel is shown only on the first load. After that the menu opens on TELA_MENU,
		// unless YourTrack or Community set a different panel before leaving the scene.
		this.panelmanager.BringIn(PainelInicial);
		PainelInicial = "TELA_MENU";
	}
	
	private bool onetime = true;
	// Update is called once per frame
	void Update ()
	{
		// Runs once. It builds the display copy of the car chosen in Equipamentos[0]: physics off,
		// IACar removed so it does not drive, scaled by 5, and put on layer 9.
		if (onetime) 
		{
			onetime = false;
			
			atual = (GameObject) Instantiate (carrosplayers [MainScript.Equipamentos [0]], 
				CarroPlayer.transform.position, CarroPlayer.transform.localRotation);			
			IACar control = (IACar) atual.GetComponent("IACar");
			atual.rigidbody.isKinematic=true;
			atual.transform.localScale=atual.transform.localScale*5;
			this.SetLayerRecursively(atual,9);
			Destroy(control);
			atual.transform.parent=CarroPlayer.transform;
			
			//criada variação do joint para poder rotacionar o carro principal.
			GameObject junta=GameObject.Find("joint2");
			// The joint must be kinematic as well, or physics would pull it while the parent turns
			// the car.
			junta.rigidbody.isKinematic=true;
		}
		
		if(this.panelmanager.CurrentPanel.name == "TELA_MENU"){
		
			if (RateGame.DisplayNow) {
				this.panelmanager.BringIn("TELA_RATING");
			}
		
		}
		// The turntable turns a fixed amount per second, Time.deltaTime/5 each frame, whatever the
		// frame rate.
		CarroPlayer.transform.RotateAround(atual.transform.up, Time.deltaTime/5);
		
		// Back navigation. The options subpages return to TELA_OPTIONS and show the car again.
		// From TELA_MENU, Escape asks for exit confirmation instead of quitting.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			if (panelmanager.CurrentPanel.name == "TELA_OPTIONS") {
				this.panelmanager.BringIn("TELA_MENU");
			}
			else if (panelmanager.CurrentPanel.name == "TELA_PLAY") {
				this.panelmanager.BringIn("TELA_MENU");
			}
			else if(panelmanager.CurrentPanel.name == "TELA_AVISO_RESETGAME"){
				this.panelmanager.BringIn("TELA_OPTIONS");
				ApareceCarro();
			}
			else if(this.panelmanager.CurrentPanel.name == "TELA_HOW TO PLAY"){
				this.panelmanager.BringIn("TELA_OPTIONS");
				ApareceCarro();
			}
			else if(this.panelmanager.CurrentPanel.name == "CREDITS"){
				this.panelmanager.BringIn("TELA_OPTIONS");
				ApareceCarro();				
			}			
			else if (panelmanager.CurrentPanel.name == "TELA_CHAMPIONSHIP") {
				this.panelmanager.BringIn("TELA_PLAY");
			}
			else if (panelmanager.CurrentPanel.name == "TELA_EDITOR") {
				this.panelmanager.BringIn ("TELA_PLAY");
			}
			else if(this.panelmanager.CurrentPanel.name == "TELA_MENU"){
				this.panelmanager.BringIn("TELA_SAIR");
			}
			else if(this.panelmanager.CurrentPanel.name == "FACEBOOK"){
				this.panelmanager.BringIn("TELA_MENU");
			}

		}
	}
	
	// MENU INICIOS
	public void PainelUpdateTracks() {
		
		this.StartBannerAdMob();
		
		panelmanager.BringIn ("UPDATE CUSTOM TRACKS");
	}
	
	/// <summary>
	/// When updates are waiting, the lock overlay is hidden and the label shows the count: 1 gives
	/// "1 UPDATE", 3 gives "3 UPDATES".
	/// </summary>
	public void UpdateStateButton(bool show, int total) {
		
		if ( show ) {
			updateLockedBtn.SetActiveRecursively( false );
			if ( total == 1 ) {
				updateLabel.Text = total.ToString()+" UPDATE";
				updateLabel.SetColor(Color.white);
			}
			else
			{
				updateLabel.Text = total.ToString()+" UPDATES";
				updateLabel.SetColor(Color.white);
			}
		}
		else
		{
			updateLockedBtn.SetActiveRecursively( true );
			updateLabel.Text = "UPDATE";
			updateLabel.SetColor(Color.gray);
		}
	}
	
	
	/// <summary>
	/// Applies every pending update. The "_tmp" data is copied into the track's info key and then
	/// deleted, so the next count in Start no longer sees it.
	/// </summary>
	public void UpdatingCommunityTracks() {
		string[] trackList = PlayerPrefsX.GetStringArray( "pistaNomes_downloaded", string.Empty, 0 );
		if ( trackList.Length > 0 ) {
			bool trackUpdated = false;
			for (int i = 0; i < trackList.Length; i++) {
				string keyName = "trackInfo_"+trackList[i]+"_tmp";
				if ( PlayerPrefs.HasKey(keyName) )
				{
					CustomTrackInfo cti = new CustomTrackInfo( PlayerPrefsX.GetStringArray(keyName) );
					
					PlayerPrefsX.SetStringArray( "trackInfo_"+cti.TrackID, cti.ToStringArray() );
					
					PlayerPrefs.DeleteKey( keyName );
					
					trackUpdated = true;
				}
			}
			// The button is reset only if something was applied. If nothing was pending, it keeps
			// its current state.
			if ( trackUpdated ) {
				UpdateStateButton( false, 0);
			}
		}
		panelmanager.BringIn ("TELA_CUSTOM_TRACKS");
	}

	public void Credits() {
		
		credits.transform.position = Vector3.zero;
	}

	public void Quit()
	{
		Application.Quit ();
	}

	public void QuickRace()
	{
		// envios de info por analytics
		SendStatistics.send("QuickRace");
		// acha um random na lista de pistas
		int pistaNumero=Random.Range(0,MainScript.cenasGameplay.Length);
		// procura se esa pista está desbloqueada se forem a inicial ok
		while (true) {
			if(MainScript.Colocacoes[pistaNumero]==1 || pistaNumero==0){
				LoadingScript.LoadNextLevel (MainScript.cenasGameplay [pistaNumero]);
				break;
			}else{ // para sair do laço
				pistaNumero=Random.Range(0,MainScript.cenasGameplay.Length);
			}
		}		
	}

	public void Garage()
	{
		LoadingScript.LoadNextLevel (gar);
	}

	public void Editore()
	{
		// limpa o nome da pista.
		TrackEditor.Pistanome = null;
		LoadingScript.LoadNextLevel (edi);
	}

	public void Novice()
	{
		LoadingScript.LoadNextLevel (nov);
	}

	public void Advanced()
	{
		LoadingScript.LoadNextLevel (adv);
	}

	public void Pro()
	{
		LoadingScript.LoadNextLevel (pro);
	}

	public void Player()
	{
		LoadingScript.LoadNextLevel (play);
	}


	public void Control()
	{
		if(MainScript.controle)
		{
			MainScript.controle = false;
			botao.Text = "MOUSE";
		}
		else{
			MainScript.controle = true;
			botao.Text = "Keyboard/Joystic";
		}
	}
	
	// quando da reset ele redefine as variaveis de persistencia de dados.
	// isso nao afeta o sendstatitics.
	public void Reset() {
		// This erases every saved key, coins and purchased cars included. Reloading the scene
		// makes Start write the defaults again.
		PlayerPrefs.DeleteAll ();
		Application.LoadLevel(Application.loadedLevel);
		// The scene reload completes on a later frame, so this call still runs in the current one.
		ApareceCarro();
	}	
	
	private void MusicVol() {
		MainScript.volumemusic = Musica.Value;
		this.MusicaMenu.volume = MainScript.volumemusic;
		
		PlayerPrefs.SetFloat ("volumemusic", MainScript.volumemusic);
	}
	
	// som dos fx
	private void FxVol() {
		
		// The preview sound does not start during the first 5 seconds after the scene loads. After
		// that, moving the slider plays it if it is not already playing.
		if (!this.Fxefect.isPlaying && Time.timeSinceLevelLoad > 5)
			this.Fxefect.Play ();
		MainScript.volumefx = FX.Value;
		this.Fxefect.volume = MainScript.volumefx;
		PlayerPrefs.SetFloat ("volumefx", MainScript.volumefx);
	}
	
	void EscondeCarro()
	{
		
		fakeChild.Esconder = true;
		fakeChild.Aparecer = false;
	}
	void ApareceCarro()
	{
		
		fakeChild.NovaPosicao = true;
		fakeChild.Esconder = false;
	}

	void OpenFeintDashboard ()
	{
		OpenFeintController.ViewDashboard ();
	}

	//metodos referentes ao tipo do controle.
	private void TouchControl ()
	{
		MainScript.Zeemote = false;
		MainScript.DigitalInput = false;
		MainScript.Relativity = false;
		MainScript.TipoControle = 1;
		PlayerPrefs.SetInt ("ControleTipo", 1);
	}

	private void Zeemote ()
	{
		MainScript.Zeemote = true;
		MainScript.DigitalInput = false;
		MainScript.Relativity = true;

		// Zeemote also opens the connection panel. When it is restored in Start, TELA_MENU or the
		// title panel is brought in right after it.
		panelmanager.BringIn ("TELA_CONECTZEE");

		MainScript.TipoControle = 3;
		PlayerPrefs.SetInt ("ControleTipo", 3);
	}

	private void Digitalinput ()
	{
		MainScript.Zeemote = false;
		MainScript.DigitalInput = true;
		MainScript.Relativity = true;
		MainScript.TipoControle = 2;
		PlayerPrefs.SetInt ("ControleTipo", 2);
	}
	
	public void checkIn() {
		HeyzapLib.checkin();
	}
	
	public void YourTrack(){
		StartBannerAdMob();
		// Setting PainelInicial before loading makes the next return to this scene open on the
		// custom tracks panel.
		PainelInicial = "TELA_CUSTOM_TRACKS";
		LoadingScript.LoadNextLevel (play);
	}
	public void Community(){
		
		StartBannerAdMob();
		string[] trackList = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
		PainelInicial = "TELA_CUSTOM_TRACKS";

		// With no downloaded tracks the player goes to the list of shared tracks. Otherwise the
		// player goes to the downloaded track selection.
		if(trackList.Length==0)
			LoadingScript.LoadNextLevel (selectPistaPlayers);
		else
			LoadingScript.LoadNextLevel (selectTrackDownloaded);
	}
}
