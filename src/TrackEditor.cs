using UnityEngine;

public class TrackEditor : MonoBehaviour {
	public GameObject Paidetodos;
	
	public bool GeraPista;
	public bool trocaMaterial;
	public bool MataPista;
	public bool GravaPista;
	public bool CarregaPista;
	
	/// <summary>
	/// Piece ids into pecas. A -1 marks an empty slot and 10 marks the closing piece; the track is
	/// the run before the first -1.
	/// </summary>
	public int[] pistavec;
	public GameObject[] pecas;
	
	public GameObject GhostPecaObj;

	public int indextrack;
	
	
	public GameObject[] pecascolocadas;
	
	public Quaternion rotatione;
	public Vector3 positione;
	public Vector3 positioneModify;
	
	private GameObject wayatual1;
	private GameObject wayatual2;
	private GameObject wayatual3;
	private GameObject wayatual4;
	
	public GameObject wayprimeiro1;
	public GameObject wayprimeiro2;
	public GameObject wayprimeiro3;
	public GameObject wayprimeiro4;
	
	public Transform largadapivo;
	private Transform child;
	
	private bool pistaFechada = false;

	public int proximapeca;
	public int guardaIdxPecaModificada;
	public int index;

	public Transform minhacamera;
	
	public MudaCorSetasEditor Bolinha1;
	public MudaCorSetasEditor Bolinha2;
	public MudaCorSetasEditor Bolinha3;
	public MudaCorSetasEditor Seta1;
	public MudaCorSetasEditor Seta2;
	
	public UIButton3D bolinha01;
	public UIButton3D bolinha02;
	public UIButton3D bolinha03;
	public UIButton3D seta01;
	public UIButton3D seta02;
	
	Color CorPadrao1;
	Color CorPadrao2;
	Color CorPadrao3;
	Color CorPadrao4;
	Color CorPadrao5;
	
	public Transform mainCam;
	private bool isTouching = false;
	private Touch touchStart;
	static public Vector3 lastTouchPos;
	static public Vector3 lastTouchWorldPos = Vector3.zero;
	static public Vector3 curTouchWorldPos = Vector3.zero;
	
	public GameObject BarraRolagem;

	private int[] curvasesq = { 2, 4, 6 };
	private int[] curvasdir = { 1, 3, 5 };
	private int[] retas = { 0, 7, 8, 9, 11, 12 };
	private int retasindex = 0;
	private int esqindex = 0;
	private int dirindex = 0;
	int current = 0;
	public int estado = 0;

	public SpriteText modeText;
	
	public GameObject controles;
	
	public GameObject botaoeditar;
	public GameObject botaosalvar;
	public GameObject botaoreabrir;
	public GameObject botaotest;
	
	bool editavel = false;
	bool editar = false;
	bool fim = false;
	
	public Material m1;
	public Material m2;
	public Material om1;
	public Material om2;
	public Transform largada;
	
	Vector3 cameralookat;
	float zoom;
	
	public SpriteText pistalabel;
	public static int peca = 1;
	public static string Pistanome = null;
	public static CustomTrackInfo PistaInfo = null;
	
	public GameObject listItem;
	public UIScrollList list;
	public UIPanelManager manager;
	
	public Vector3 angulo = Vector3.zero;
	
	public bool work = true;
	
	private Vector3 rotacaoinicial = new Vector3(0f, 0f, 0f);
	
	public OrbitCam orbitCamScript;
	
	public struct EstadoGame
	{
		public int BuildMode;
		public int ModifyMode;
		public int ViewMode;
	}
	
	EstadoGame estadoGame;
	
	public Vector3 rotacaoInicialCam;
	public Transform chao;
	
	
	
	// Use this for initialization
	void Start () 
	{		
		rotacaoInicialCam.x = 81.86996f;
		rotacaoInicialCam.y = 90.00009f;
		rotacaoInicialCam.z = 2.525879e-05f;
		
		estadoGame = new EstadoGame();
		
		// These values match the ones estado takes.
		estadoGame.BuildMode 	= 0;
		estadoGame.ModifyMode	= 1;
		estadoGame.ViewMode		= 2;
		
		lastTouchPos = Vector3.zero;
		lastTouchWorldPos = Vector3.zero;
		curTouchWorldPos = Vector3.zero;
		
		minhacamera.gameObject.audio.volume = MainScript.volumemusic;
		// -1 means no piece has been placed yet.
		index = -1;
		
		wayatual1 = wayprimeiro1;
		wayatual2 = wayprimeiro2;
		wayatual3 = wayprimeiro3;
		wayatual4 = wayprimeiro4;
		
		// A design of all -1 is an empty track.
		for (int i = 0; i < pistavec.Length; i++) {
			pistavec[i] = -1;
			
		}
		current = 1;
		controles.SetActiveRecursively(true);
		
		botaosalvar.SetActiveRecursively(false);
		botaoeditar.SetActiveRecursively(false);
		botaoreabrir.SetActiveRecursively(false);
		
		GhostPeca();
		modeText.Text = "BUILD MODE";
		
		if (PistaInfo == null) {
			PistaInfo = new CustomTrackInfo();
		}
		
		// Pistanome is static, so a name set before the scene loaded opens that track straight
		// away.
		if (Pistanome != null) {
			index = 0;
			CarregaPista = true;
			manager.BringIn("EDITOR");
			closeTrack();
		}
		
	}
	
	
	// Update is called once per frame
	void Update() {
		// Only one of these flags is served per frame, so the others wait for a later Update.
		if (GeraPista) {//modifica a pista conforme valores do pista vetor
			// MataPistaF must run first. It resets this transform to the start pivot, and
			// GeraPistaM starts laying pieces from this transform.
			MataPistaF();
			GeraPistaM();
			return;
		}
		if (GravaPista) {
			GravaPistaF();
			return;
		}
		if (CarregaPista == true) {   //carrega a pista e ja a gera
			MataPistaF();
			CarregaPistaF();
			GeraPistaM();
			pistaFechada = false;
			// The loaded design decides the mode. Finding a 10 means the track is closed. Reaching
			// a -1 first means it is open, with index on the last piece before that -1.
			for (int k = 0; k < pistavec.Length; k++) {
				if (pistavec[k] == 10) {
					botaoeditar.SetActiveRecursively(false);
					botaoreabrir.SetActiveRecursively(true);
					botaoreabrir.transform.localScale = botaosalvar.transform.localScale;
					estado=1;
					toggleBuildMode();
					botaotest.SetActiveRecursively(true);
					pistaFechada = true;
					index = k - 1;
					break;
				}
				else {
					if (pistavec[k] == -1 && pistaFechada == false) {
						botaoeditar.SetActiveRecursively(false);
						botaoreabrir.SetActiveRecursively(false);
						estado=1;
						toggleBuildMode();
						pistaFechada = false;
						botaotest.SetActiveRecursively(false);
						Debug.Log("pista aberta!");
						index = k - 1;
						reopenTrack();//avanca uma peca e muda estado
						break;
					}
				}
			}
		}
		if (MataPista) {  //mata a pista que esta pintada
			MataPistaF();
			return;
		}
		
		if (fim) {
			controles.SetActiveRecursively(false);
		}
		else {
			// In build mode the controls face the heading of the next piece; otherwise they face
			// the selected piece.
			if (index >= 0) {
				if (pecascolocadas[index] != null) {
					if (estado == 0) {
						float angle = rotatione.eulerAngles.y;
						controles.transform.rotation = Quaternion.Euler(0, angle, 0);
						
						
					}
					else {
						float angle = pecascolocadas[index].transform.rotation.eulerAngles.y;
						controles.transform.rotation = Quaternion.Euler(0, angle, 0);
						
					}
				}
			}
			else {
				controles.transform.rotation = Quaternion.identity;
			}
		}
		
		if (!fim) {
			// Controls are hidden in view mode and while another panel is open.
			controles.SetActiveRecursively(estado != 2 && manager.CurrentPanel.name == "EDITOR");
			botaosalvar.SetActiveRecursively(true);
			botaoreabrir.SetActiveRecursively(false);
			botaoeditar.SetActiveRecursively(closeAtivo());
			botaoeditar.transform.localScale = botaosalvar.transform.localScale;
			botaotest.SetActiveRecursively(false);
		}
		
		
		if (estado != 2) {
			zoom = 700;
		}
		else {
			// In view mode a click sets cameralookat to the hit point raised by zoom, ignoring
			// layer 8.
			if (Input.GetMouseButton(0)) {
				
				Ray r =  minhacamera.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				
				if (Physics.Raycast(r, out hit)) {
					if (hit.collider.gameObject.layer != 8) {
						cameralookat = hit.point + Vector3.up * zoom;
					}
				}

			}
			// Scroll zoom moves in steps of 30 and is pulled back to 700 or 1200 when past them.
			// atualizazoom then places the camera zoom units above whatever lies straight below
			// it.
			if (Input.GetAxis("Mouse ScrollWheel") > 0) {
				if (zoom > 700)
					zoom -= 30;
				else if (zoom < 700)
					zoom = 700;
				atualizazoom();
			}
			else if (Input.GetAxis("Mouse ScrollWheel") < 0) {
				if (zoom < 1200)
					zoom += 30;
				else if (zoom > 1200)
					zoom = 1200;
				atualizazoom();
			}
			
			
		}

		VerificaOrbitTranslateCam();
		
		if (pistaFechada == true) {
			
			// chama método que movimentará a camera usando OrbitCam
			MovimentaTelaOrbit();
		}
		
		if (trocaMaterial == true) {
			
			trocaMaterial = false;
			changemat(pecascolocadas[index]);
			
		}
		
	}
	
	/// <summary>
	/// Verifica que tipo de OrbitCam deve ser usada para movimentar a cam
	/// </summary>
	void VerificaOrbitTranslateCam()
	{
		
		if ( manager.CurrentPanel.name == "EDITOR" )
		{
			
			if (estado == estadoGame.BuildMode)
				MovimentaTela2D();			
			else 
				if (estado == estadoGame.ViewMode)
					MovimentaTelaOrbit();

		}
		
	}
	
	/// <summary>
	/// Steps the pista.
	/// </summary>
	void StepPista() {
		if (!Paidetodos) {
			Paidetodos = new GameObject("Paidetodos");
		}
		
		int idx = index;
		if (pecas[proximapeca]) {
			// Spawns at the current insertion point, then moves positione and rotatione to the
			// locator1 exit of the new piece so the next one joins there.
			pecascolocadas[idx] = (GameObject)Instantiate(pecas[proximapeca], positione, rotatione); //geracao da peca na posicao anterior
			pecascolocadas[idx].name += idx.ToString();
			if (pistavec[idx] == 10) {
				child = pecascolocadas[idx].transform.FindChild("joint2").transform; // unfolding da curva
				child.transform.parent = null;
				child.position = Vector3.zero;
				child.transform.rotation = Quaternion.Euler(rotacaoinicial);
				positione = pecascolocadas[idx].transform.FindChild("locator1").transform.position;
				
				nextWay[] filho = pecascolocadas[idx].GetComponentsInChildren<nextWay>(); //gera a referencia final pra waypoint
				nextWay[] filho2 = largada.GetComponentsInChildren<nextWay>();
				for (int f = 0; f < filho.Length; f++) { 
					filho[f].Proximo = filho2[f].gameObject;
					
				}
				
			}
			
			positione = pecascolocadas[idx].transform.Find("locator1").transform.position; 
			
			if (pecascolocadas[idx].transform.Find("locator1") != null) {
				angulo = pecascolocadas[idx].transform.Find("locator1").transform.rotation.eulerAngles;
				rotatione = Quaternion.Euler(angulo);
				
			}
			
			
			transform.position = positione;
			transform.rotation = rotatione;  //pego proxima posicao e proximo angulo
			
			if (Paidetodos) {
				pecascolocadas[idx].transform.parent = Paidetodos.transform;
			}
			
		}
		
	}
	/// <summary>
	/// Ghosts the peca.
	/// </summary>
	void GhostPeca() {
		// DestroyImmediate keeps a single preview piece. It is drawn with the highlight materials
		// at the insertion point.
		if (GhostPecaObj != null) {
			DestroyImmediate(GhostPecaObj);
		}
		
		if (pecas[proximapeca]) {
			GhostPecaObj = (GameObject)Instantiate(pecas[proximapeca], positione, rotatione);
			changemat(GhostPecaObj);
		}
	}
	/// <summary>
	/// Ghosts the peca die.
	/// </summary>
	void GhostPecaDie() {
		if (GhostPecaObj != null) {
			DestroyImmediate(GhostPecaObj);
		}
		
	}
	
	/// <summary>
	/// Unsteps the pista.
	/// </summary>
	void UnstepPista() {
		// Restores the insertion point to the exit of the previous piece, or to the start pivot
		// when there is none.
		int idx = index;
		
		if (pistavec[idx] < 0) return;
		
		if (pecas[pistavec[idx]]) { 
			DestroyImmediate(pecascolocadas[idx]);
			
		}
		
		
		if (idx - 1 >= 0 && pecascolocadas[idx - 1].transform.Find("locator1") != null) {
			positione = pecascolocadas[idx - 1].transform.Find("locator1").transform.position;
			angulo = pecascolocadas[idx - 1].transform.Find("locator1").transform.rotation.eulerAngles;
			rotatione = Quaternion.Euler(angulo);
			
		}
		else if (index == 0) {
			positione = largadapivo.transform.position;
			rotatione = Quaternion.Euler(Vector3.zero);
			angulo = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Geras the pista m.
	/// </summary>
	void GeraPistaM() {
		
		GeraPista = false;
		//agora gera a pista a partir de vetor pista
		
		wayatual1 = wayprimeiro1;
		wayatual2 = wayprimeiro2;
		wayatual3 = wayprimeiro3;
		wayatual4 = wayprimeiro4;
		
		if (Paidetodos) {
			Paidetodos.transform.position = largadapivo.transform.position;
		}
		else {
			Paidetodos = new GameObject("Paidetodos");
		}
		
		positione = transform.position;
		rotatione = transform.rotation;
		
		for (int cont = 0; cont < pistavec.Length; cont++) {
			if (pistavec[cont] < 0) continue;
			if (pecas[pistavec[cont]]) {
				pecascolocadas[cont] = (GameObject)Instantiate(pecas[pistavec[cont]], positione, rotatione); //geracap
				pecascolocadas[cont].name += cont.ToString();
				// Piece 10 closes the track. Its joint2 is detached and reset to the origin with
				// no rotation. Its waypoints are linked by position in the child list to the start
				// line's, so both need the same count and order.
				if (pistavec[cont] == 10) {
					child = pecascolocadas[cont].transform.FindChild("joint2").transform;
					child.transform.parent = null;
					child.position = Vector3.zero;
					child.transform.rotation = Quaternion.Euler(rotacaoinicial);
					positione = pecascolocadas[cont].transform.FindChild("locator1").transform.position;
					
					nextWay[] filho = pecascolocadas[cont].GetComponentsInChildren<nextWay>();
					nextWay[] filho2 = largada.GetComponentsInChildren<nextWay>();
					for (int f = 0; f < filho.Length; f++) {
						filho[f].Proximo = filho2[f].gameObject;
						
					}
					
				}
				
				positione = pecascolocadas[cont].transform.Find("locator1").transform.position; //pego proxima posicao e proximo angulo
				
				// Each of the four lanes chains its waypoints. The previous waypoint of the lane
				// points to this piece's W#p when the piece has one, otherwise to W#u, and the
				// lane then carries on from W#u.
				nextWay nextway1 = wayatual1.GetComponent("nextWay") as nextWay;
				// GameObject.Find with a leading "/" only matches root objects, so the pieces stay
				// unparented until the loop after this one. The index suffix on each name keeps
				// these paths unique.
				if (GameObject.Find("/" + pecascolocadas[cont].name + "/W1p")) {
					wayatual1 = GameObject.Find("/" + pecascolocadas[cont].name + "/W1p");
					nextway1.Proximo = wayatual1;
					
				}
				else {
					wayatual1 = GameObject.Find("/" + pecascolocadas[cont].name + "/W1u");
					nextway1.Proximo = wayatual1;
					// In the last slot of pistavec the lane points back to its first waypoint,
					// which closes the loop.
					if (cont == pistavec.Length - 1) {
						nextway1.Proximo = wayprimeiro1;
					}
				}
				
				wayatual1 = GameObject.Find("/" + pecascolocadas[cont].name + "/W1u");
				
				nextWay nextway2 = wayatual2.GetComponent("nextWay") as nextWay;
				if (GameObject.Find("/" + pecascolocadas[cont].name + "/W2p")) {
					wayatual2 = GameObject.Find("/" + pecascolocadas[cont].name + "/W2p");
					nextway2.Proximo = wayatual2;
					
				}
				else {
					wayatual2 = GameObject.Find("/" + pecascolocadas[cont].name + "/W2u");
					nextway2.Proximo = wayatual2;
					if (cont == pistavec.Length - 1) {
						nextway2.Proximo = wayprimeiro2;
					}
				}
				
				wayatual2 = GameObject.Find("/" + pecascolocadas[cont].name + "/W2u");
				
				nextWay nextway3 = wayatual3.GetComponent("nextWay") as nextWay;
				if (GameObject.Find("/" + pecascolocadas[cont].name + "/W3p")) {
					wayatual3 = GameObject.Find("/" + pecascolocadas[cont].name + "/W3p");
					nextway3.Proximo = wayatual3;
					
				}
				else {
					wayatual3 = GameObject.Find("/" + pecascolocadas[cont].name + "/W3u");
					nextway3.Proximo = wayatual3;
					if (cont == pistavec.Length - 1) {
						nextway3.Proximo = wayprimeiro3;
					}
				}
				
				wayatual3 = GameObject.Find("/" + pecascolocadas[cont].name + "/W3u");
				
				nextWay nextway4 = wayatual4.GetComponent("nextWay") as nextWay;
				if (GameObject.Find("/" + pecascolocadas[cont].name + "/W4p")) {
					wayatual4 = GameObject.Find("/" + pecascolocadas[cont].name + "/W4p");
					nextway4.Proximo = wayatual4;
					
				}
				else {
					wayatual4 = GameObject.Find("/" + pecascolocadas[cont].name + "/W4u");
					nextway4.Proximo = wayatual4;
					if (cont == pistavec.Length - 1) {
						nextway4.Proximo = wayprimeiro4;
					}
				}
				
				wayatual4 = GameObject.Find("/" + pecascolocadas[cont].name + "/W4u");
				
				if (pecascolocadas[cont].transform.Find("locator1") != null) {
					angulo = pecascolocadas[cont].transform.Find("locator1").transform.rotation.eulerAngles;
					rotatione = Quaternion.Euler(angulo);
					
				}
				
				transform.position = positione;
				transform.rotation = rotatione;
			}
		}
		
		// Parenting waits until here because the waypoint lookups above need the pieces at root
		// level.
		if (Paidetodos) {
			for (int cont = 0; cont < pistavec.Length; cont++) {
				if (pecascolocadas[cont]) {
					pecascolocadas[cont].transform.parent = Paidetodos.transform;
				}
			}
			Paidetodos.transform.position = largadapivo.transform.position;
		}
		
		editavel = true;
		
		
	}
	/// <summary>
	/// Matas the pista f.
	/// </summary>
	void MataPistaF() {
		MataPista = false;
		//mata a pista pintada atual
		positione = largadapivo.transform.position;
		transform.rotation = Quaternion.Euler(Vector3.zero);
		transform.position = largadapivo.transform.position;
		
		// Stops at the first -1. Anything left over is removed by destroying the parent below,
		// which is then recreated for the next build.
		for (int contador = 0; contador < pistavec.Length; contador++) {
			if (pistavec[contador] < 0) break;
			if (pecas[pistavec[contador]]) { 
				Destroy(pecascolocadas[contador]);
			}
		}
		
		DestroyImmediate(Paidetodos); //destroi objeto pai paara destruir partes da pista que nao foram destruidas na linha de cima.
		
		// child is the detached joint2 of the closing piece, which is no longer under Paidetodos.
		if (child) {
			Destroy(child.gameObject);
		} //mata pedaco meio destransformado
		
		
		if (!Paidetodos) {
			Paidetodos = new GameObject("Paidetodos"); //recria pai para poder colocar os objetos das proximas pistas
		}
		
	}
	/// <summary>
	/// Matapecas this instance.
	/// </summary>
	///
	[System.Obsolete("Not used anymore", false)]
	void matapeca() {
		
		//mata as pecas na sequencia voltando.
		int idx = index;
		
		int i = index + 1;
		while (i < pistavec.Length && pistavec[i] >= 0) {
			pistavec[idx] = pistavec[i];
			i++;
			idx++;
		}
		if (idx >= 0 && idx < pistavec.Length) {
			pistavec[idx] = -1;
		}
	}
	
	/// <summary>
	/// Gravars the pista f.
	/// </summary>
	void GravaPistaF() {
		GravaPista = false;
		
		// The saved length is the position of the first -1, or the whole array when there is none.
		// For example, {0,3,10,-1,...} saves 3 ids.
		int trackSize = System.Array.IndexOf<int>(pistavec, -1);
		if (trackSize < 0) {
			trackSize = pistavec.Length;
		}
		
		PistaInfo.IsClosed = pistaFechada;
		PistaInfo.IsPlayer = true;
		PistaInfo.IsShared = false;
		PistaInfo.TrackName = Pistanome;
		PistaInfo.BestLap = 0;
		
		// Overwriting keeps the stored TrackID, while SaveConfirm sets -1 for a new name.
		if (PlayerPrefs.HasKey(Pistanome + "_trackInfo")) {
			CustomTrackInfo temp = new CustomTrackInfo(PlayerPrefsX.GetStringArray(Pistanome + "_trackInfo"));
			PistaInfo.TrackID = temp.TrackID;
		}
		
		int[] track = new int[trackSize];
		System.Array.Copy(pistavec, track, trackSize);
		PistaInfo.TrackDesign = HTRUtils.IntArrayToString(track);
		
		PlayerPrefsX.SetStringArray(Pistanome + "_trackInfo", PistaInfo.ToStringArray());
		
		//Grava em todas as pistas a pista atual
		string[] trackNames = PlayerPrefsX.GetStringArray("pistaNomes", string.Empty, 0);
		
		// check if Pistanome already exists
		trackSize = System.Array.IndexOf(trackNames, Pistanome);
		// An existing name is moved to the end so the list stays in save order. For example,
		// {a,b,c} becomes {b,c,a} when a is saved.
		if (trackSize < 0) {
			// Store track name in the list
			string[] newTrackNames = new string[trackNames.Length + 1];
			System.Array.Copy(trackNames, newTrackNames, trackNames.Length);
			newTrackNames[trackNames.Length] = Pistanome;
			PlayerPrefsX.SetStringArray("pistaNomes", newTrackNames);
		}
		else {
			// Put it at the end of the list
			for (int i = trackSize; i < trackNames.Length - 1; i++) {
				trackNames[i] = trackNames[i + 1];
			}
			trackNames[trackNames.Length - 1] = Pistanome;
			PlayerPrefsX.SetStringArray("pistaNomes", trackNames);
		}

		SendStatistics.send("Editor_SaveTrack");
		
		
	}
	/// <summary>
	/// Carregars the pista f.
	/// </summary>
	void CarregaPistaF() {
		
		CarregaPista = false;
		
		//Carrega pista do Pistanome selecionado
		
		if (PlayerPrefs.HasKey(Pistanome + "_trackInfo")) {
			PistaInfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray(Pistanome + "_trackInfo"));
			int[] temp = PlayerPrefsX.ConvertStringtoIntArray(PistaInfo.TrackDesign);
			for (int i = 0; i < temp.Length; i++) {
				pistavec[i] = temp[i];
			}
			// Slots past the loaded design are cleared to -1 so pieces from the previous track do
			// not remain.
			for (int i = temp.Length; i < pistavec.Length; i++) {
				pistavec[i] = -1;
			}
		}
		else {
			// Legacy format: the separate _track and _record keys are moved into a _trackInfo
			// entry and then deleted, so this runs at most once per track.
			if (PlayerPrefs.HasKey(Pistanome + "_track")) {
				int[] temp = PlayerPrefsX.GetIntArray(Pistanome + "_track");
				float record = PlayerPrefs.GetFloat(Pistanome + "_record");
				
				PlayerPrefs.DeleteKey(Pistanome + "_track");
				PlayerPrefs.DeleteKey(Pistanome + "_record");
				
				for (int i = 0; i < temp.Length; i++) {
					pistavec[i] = temp[i];
				}
				
				for (int i = temp.Length; i < pistavec.Length; i++) {
					pistavec[i] = -1;
				}
				
				int[] track = new int[temp.Length];
				System.Array.Copy(pistavec, track, temp.Length);
				
				PistaInfo = new CustomTrackInfo();
				PistaInfo.TrackName = Pistanome;
				PistaInfo.BestLap = record;
				PistaInfo.IsPlayer = true;
				PistaInfo.TrackDesign = HTRUtils.IntArrayToString(track);
				
				PlayerPrefsX.SetStringArray(Pistanome + "_trackInfo", PistaInfo.ToStringArray());
			}
		}
	}
	
	/// <summary>
	/// Verifica se alguma peça abaixo do chão da pista
	/// </summary>
	/// <returns>
	/// The pecas abaixo chao.
	/// </returns>
	/// <param name='indexModificado'>
	/// Index modificado.
	/// </param>
	bool verificaPecasAbaixoChao(int indexModificado) {
		int cnt = indexModificado;
		// The scan ends only at a negative entry, so a -1 must follow the last piece. It returns
		// true as soon as any exit locator is below the ground.
		while (pistavec[cnt] > -1) {
			if (pecascolocadas[cnt].transform.FindChild("locator1").position.y < chao.position.y) return true;
			++cnt;
		}
		return false;
	}
	
	
	
	void OnEnable() {
		
		if (index < pecascolocadas.Length && index >= 0 && pecascolocadas[index]) {
			proximapeca = pistavec[index];
			// The camera goes 700 up and 100 to the left of the selected piece, the same offset
			// used elsewhere.
			minhacamera.position = pecascolocadas[index].transform.position + (Vector3.up * 700 + Vector3.left * 100);
			minhacamera.LookAt(pecascolocadas[index].transform);
		}
		zoom = 700;
	}
	
	void BringPanelSave() {
		
		// Saving from modify mode is refused while a piece is below the ground.
		if (estado == 1 && verificaPecasAbaixoChao(0)) {
			manager.BringIn("ERROR");
			return;
		}
		manager.BringIn("SAVE");
	}
	
	/// <summary>
	/// Toggles the state of the game - build mode and modify mode
	/// </summary>
	void toggleBuildMode() {
		
		// A closed track keeps its mode here, and reopenTrack is the way back to building.
		if (pistaFechada) return;
		
		// Leaving modify mode is refused while any piece lies below the ground.
		if (estado == 1 && verificaPecasAbaixoChao(0)) {
			manager.BringIn("ERROR");
			return;
		}
		
		if (estado == estadoGame.ModifyMode) {
			
			changematback(pecascolocadas[index]);
		}
		
		if (estado == estadoGame.ModifyMode) {
			
			changematback(pecascolocadas[index]);
		}
		
		if (fim) {
			if (minhacamera.position != largada.position + (Vector3.up * 700 + Vector3.left * 100)) {
				minhacamera.position = largada.position + (Vector3.up * 700 + Vector3.left * 100);
				minhacamera.LookAt(largada);
			}
			return;
		}
		
		CentralizaCamera();
		GhostPecaDie();
		// Modes cycle build 0, modify 1, view 2, then back to build.
		estado = (estado + 1) % 3;
		
		switch (estado) {
			
		case 0:
			if (index >= pecascolocadas.Length) {
				changematback(pecascolocadas[index]);
			}
			// Back in build mode, index goes to the last placed piece, the one before the first
			// -1.
			for (int i = 0; i < pistavec.Length; i++) {
				if (pistavec[i] == -1) {
					index = i - 1;
					break;
				}
			}
			modeText.Text = "BUILD MODE";
			
			Bolinha1.SetCorPadrao(Color.yellow);
			Bolinha2.SetCorPadrao(Color.yellow);
			Bolinha3.SetCorPadrao(Color.yellow);
			
			Seta1.SetCorPadrao(Color.yellow);
			Seta2.SetCorPadrao(Color.yellow);
			break;	
		case 1:
			modeText.Text = "MODIFY MODE";
			
			Bolinha1.SetCorPadrao(Color.green);
			Bolinha2.SetCorPadrao(Color.green);
			Bolinha3.SetCorPadrao(Color.green);
			
			Seta1.SetCorPadrao(Color.green);
			Seta2.SetCorPadrao(Color.green);			
			break;
		case 2:
			modeText.Text = "VIEW MODE";
			cameralookat = minhacamera.position;
			break;
		}
		
	}
	
	/// <summary>
	/// Recentralizas a camera conforme a rotacao a posicao da peça.
	/// </summary>
	void CentralizaCamera() {
		
		if (estado == estadoGame.ModifyMode)
		{
			minhacamera.position = positioneModify + ( Vector3.up * 700 + Vector3.left * 100 );
		}
		else
		{
			minhacamera.position = positione + ( Vector3.up * 700 + Vector3.left * 100 );
		}

		
		
		minhacamera.rotation = Quaternion.Euler(rotacaoInicialCam.x, rotacaoInicialCam.y, rotacaoInicialCam.z);
		
	}
	
	/// <summary>
	/// Modifica o valor da Vetor3  positioneModify.
	/// </summary>
	void ModificaValorPosPecaModify(int i)
	{
		positioneModify = pecascolocadas[i].transform.Find("locator1").transform.position;

	}
	
	/// <summary>
	/// avanca a parte de modificação da pista, de estilo peça por peça, alterando a forma da pista
	/// </summary>
	void Avancar() {
		if (fim == true || estado == 2) {
			return;
		}
		
		if (estado == 1) {
		// em modificar peças
			
			if (verificaPecasAbaixoChao(index)) {
				manager.BringIn("ERROR");
				return;
			}
			
			// In modify mode, moving forward needs a placed piece after the selected one.
			if ( pecascolocadas[index + 1] == null ) return;

			changematback(pecascolocadas[index]);
			changemat(pecascolocadas[index + 1]);

			ModificaValorPosPecaModify( index );


		}

		CentralizaCamera();
		
		// In build mode, stepping onto an empty slot places proximapeca there.
		index++;
		
		
		
		if (pistavec[index] < 0) {
			if (estado == 0) {
				
				pistavec[index] = proximapeca;
				StepPista();
				GhostPeca();
			}
			else {
				editar = true;
			}
		}
		// A step that leaves a piece below the ground is undone.
		if (verificaPecasAbaixoChao(index)) {
			manager.BringIn("ERROR");
			Voltar();
		}
		CorrigeBugSubida();
	}
	
	/// <summary>
	/// volta a parte de modificação da pista, de estilo peça por peça, alterando a forma da pista
	/// </summary>
	void Voltar() {
		
		if (fim == true || index < 0 || estado == 2) {
			return;
		}
		
		if (estado == 0) {
			if (index > -1) {
				UnstepPista();
				pistavec[index] = -1;
				GhostPeca();
				
			}
		}
		else if (estado == 1) {
			
			if (index - 1 >= 0) {
				if (verificaPecasAbaixoChao(0)) {
					manager.BringIn("ERROR");
					return;
				}
				changematback(pecascolocadas[index]);
				changemat(pecascolocadas[index - 1]);
				ModificaValorPosPecaModify( index );
				
				if (index - 1 >= 0) {
					if (verificaPecasAbaixoChao(0)) {
						manager.BringIn("ERROR");
						return;
					}
					changematback(pecascolocadas[index]);
					changemat(pecascolocadas[index - 1]);
					ModificaValorPosPecaModify( index );
					
				}
				else {
					return;
				}
				
			}
		
			CentralizaCamera();
		}
		
		CentralizaCamera();
		
		index--;
		
		if (index < 0 && estado == 1) {
			index = 0;
		}
		
		
		editar = true;
		
	}
	
	/// <summary>
	/// Corrige bugs 
	/// </summary>
	void CorrigeBugSubida() {

	}
	
	/// <summary>
	/// Carregas as peças de reta
	/// </summary>
	void ProximaReta() {
		if (fim == true || estado == 2) {
			return;
		}

		CentralizaCamera();
		
		// current holds the last category: 0 for straight, 1 for right, -1 for left. Pressing the
		// same category again cycles its variants, and switching category starts at its first
		// entry. For example, straight pressed three times gives pieces 0, 7, 8.
		if (current != 0) {
			esqindex = 0;
			dirindex = 0;
			retasindex = 0;
		}
		else {
			retasindex = (retasindex + 1) % retas.Length;
		}
		proximapeca = retas[retasindex];
		current = 0;
		editar = true;
		// In modify mode the selected piece is replaced in place and the whole track is
		// regenerated.
		if (estado == 1) {
			pistavec[index] = proximapeca;
			GeraPista = true;
			trocaMaterial = true;
		}
		else {
			GhostPeca();
		}
	}

	/// <summary>
	/// Carregas as peças de curva para a direita
	/// </summary>
	void ProximaDir() {
		if (fim == true || estado == 2) {
			return;
		}

		CentralizaCamera();
		
		if (current < 1) {
			esqindex = 0;
			dirindex = 0;
			retasindex = 0;
		}
		else {
			dirindex = (dirindex + 1) % curvasdir.Length;
		}
		proximapeca = curvasdir[dirindex];
		current = 1;
		editar = true;
		if (estado == 1) {
			pistavec[index] = proximapeca;
			GeraPista = true;
			trocaMaterial = true;
			
		}
		else {
			GhostPeca();
		}
	}
	
	/// <summary>
	/// Carregas as peças de curva para a esquerda
	/// </summary>
	void ProximaEsq() {
		if (fim == true || estado == 2) {
			return;
		}
		
		CentralizaCamera();
		if (current > -1) {
			esqindex = 0;
			dirindex = 0;
			retasindex = 0;
		}
		else {
			esqindex = (esqindex + 1) % curvasesq.Length;
		}
		proximapeca = curvasesq[esqindex];
		current = -1;
		editar = true;
		if (estado == 1) {
			pistavec[index] = proximapeca;
			GeraPista = true;
			trocaMaterial = true;
			
		}
		else {
			GhostPeca();
		}
	}

	/// <summary>
	/// Sees se pode fechar a pista.
	/// </summary>
	bool closeAtivo() {
		
		// Closing is allowed when the exit of the last piece faces within 31 degrees of the start
		// line and lies closer than 200 units to it.
		if (index > 0)
		{
			Transform locator1 = pecascolocadas[index].transform.FindChild("locator1");
			
			Vector3 fwd = locator1.TransformDirection(Vector3.forward);
			Vector3 fwd2 = largada.TransformDirection(Vector3.forward);
			
			if (Vector3.Angle(fwd, fwd2) <= 31) {    // angulo precisa corresponder
				
				if (Vector3.Distance(locator1.position, largada.position) < 200) { // chegou na largada
					return true;
				}
			}
		}
		
		return false;
	}
	
	
	
	/// <summary>
	/// Atualiza o zoom.
	/// </summary>
	void atualizazoom() {
		// A hit on layer 8 leaves the camera where it is.
		Ray r =  new Ray(minhacamera.position, Vector3.down);
		RaycastHit hit = new RaycastHit();
				
		if (Physics.Raycast(r, out hit)) {
			if (hit.collider.gameObject.layer != 8) {
				minhacamera.position = hit.point + Vector3.up * zoom;
			}
		}
	}
	/// <summary>
	/// Sefechou this instance.
	/// </summary>
	void Sefechou() {
		// After saving, an open track goes to the close-track panel and a closed one returns to
		// the editor.
		if (pistaFechada) {
			manager.BringIn("EDITOR");
		}
		else {
			manager.BringIn("FECHA PISTA");
		}
	}
	/// <summary>
	/// Closes the track.
	/// </summary>
	void closeTrack() {
		estado = 2;
		
		// esconde a peca que esta sendo modificada
		GhostPecaDie();
		
		controles.SetActiveRecursively(false);
		
		botaosalvar.SetActiveRecursively(true);
		botaoeditar.SetActiveRecursively(false);
		botaoreabrir.SetActiveRecursively(true);
		botaoreabrir.transform.localScale = botaosalvar.transform.localScale;
		botaotest.SetActiveRecursively(true);
		botaotest.transform.localScale = botaosalvar.transform.localScale;
		
		pistaFechada = true;	//variavel pra fechar o obj
		
		// The closing piece goes right after the last placed piece, and any pieces after it are
		// dropped. index + 1 must lie inside pistavec.
		pistavec[index + 1] = proximapeca = 10;
		
		for (int cont = index + 2; cont < pistavec.Length && pistavec[cont] != -1; cont++) {           //codigo para tirar as partes do trackvec apos o curve
			pistavec[cont] = -1;
		}
		GeraPista = true;
		fim = true;
		modeText.Text = "VIEW MODE";

		// Zera a mudanca de posição da cam pra nao dar bug.
		lastTouchPos = Vector3.zero;
		// Clearing the stored pointer positions stops the next drag from jumping by a stale
		// offset.
		lastTouchWorldPos = Vector3.zero;
		curTouchWorldPos = Vector3.zero;
	}
	
	/// <summary>
	/// Reopens the track.
	/// </summary>
	void reopenTrack() {
		pistaFechada = false;
		fim = false;
		estado = 0;
		modeText.Text = "BUILD MODE";

		
		Bolinha1.SetCorPadrao(Color.yellow);
		Bolinha2.SetCorPadrao(Color.yellow);
		Bolinha3.SetCorPadrao(Color.yellow);
			
		Seta1.SetCorPadrao(Color.yellow);
		Seta2.SetCorPadrao(Color.yellow);

		// Zera a mudanca de posição da cam pra nao dar bug.
		lastTouchPos = Vector3.zero;
		lastTouchWorldPos = Vector3.zero;
		curTouchWorldPos = Vector3.zero;
		
		index++;
		if (index > 0) {
			// The slot after the last piece gets a copy of the piece before it, so Voltar, now in
			// build mode, has a piece to remove. Voltar clears the slot to -1 and steps index
			// back. On a closed track this replaces the 10.
			pistavec[index] = proximapeca = pistavec[index - 1];                       //pegamos a peça anterior e verificamos ela para poder redesenha-la
			GeraPista = true;                                     //cria a rua de novo ate o penultima peça
		}
		else {
			pistavec[index] = proximapeca = 0;
			GeraPista = true;                                     //cria a rua de novo ate o penultima peça
		}
		changemat(pecascolocadas[index]);
		Voltar();
	}
	/// <summary>
	/// Paras the salvar.
	/// </summary>
	void ParaSalvar() {
		
		pistalabel.Text = Pistanome; // Sempre preenche o Label com o nome da última pista aberta para sobrescrever
		
	}
	
	/// <summary>
	/// Saves the confirm.
	/// </summary>
	void SaveConfirm() {
		if (pistalabel.Text != null) {  // Verifica se o Label nao esta vazio
			if (pistalabel.Text.Length > 0) {
				//se a pista já existe, então avisa o usuário, senão, não solicita o warning
				
				//se tiver o nome salvo então pode salvar, mas se não tiver, e não existir ja um track com esse nome, seta
				//como -1 o identificador
				if (PlayerPrefs.HasKey(pistalabel.Text + "_trackInfo") ) {					
					// An existing name asks for confirmation before overwriting.
					OverwriteDialog();
				}
				else {
					PistaInfo.TrackID = -1;		
					OverwriteConfirm();
				}
			}
		}
	}

	// When saving we need to check if the track already exists
	// and ask for users confirmation
	void OverwriteDialog() {
		manager.BringIn("SAVE OVERWRITE");
	}
	
	// When users confirms overriding existing track
	// we can proceed to save
	void OverwriteConfirm() {
		
		Pistanome = pistalabel.Text; // Nome do arquivo de pista para gravar
		GravaPista = true;
		Sefechou();
	}
	
	// If user decides to not override existing track
	// go back to saving panel
	void OverwriteCancel() {
		pistalabel.Text = Pistanome;
		manager.BringIn("SAVE");
	}
	/// <summary>
	/// Paras the load.
	/// </summary>
	void paraLoad() {
		
		list.ClearList(true);
		string[] trackNames = PlayerPrefsX.GetStringArray("pistaNomes",string.Empty,0);
		
		// Names are listed newest first because saving moves a name to the end.
		for (int i = trackNames.Length - 1; i >= 0; i--) {
			UIListItem item = list.CreateItem(listItem, trackNames[i]) as UIListItem;
			item.Data = trackNames[i];
		}
		
		// The scroll bar only shows with six or more names.
		if (trackNames.Length < 6) {
			BarraRolagem.SetActiveRecursively(false);
		}
		else {
			BarraRolagem.SetActiveRecursively(true);
		}
		
	}
	
	/// <summary>
	/// Load this instance.
	/// </summary>
	void Load() {
		string nomepista = (string)list.SelectedItem.Data;
		Pistanome = nomepista;
		
		index = 0;
		CarregaPista = true;
		
		manager.BringIn("EDITOR");
		
		// closeTrack puts the editor into the finished view state before the load runs in a later
		// Update. The pistavec it writes is then replaced by the saved design.
		closeTrack();
		
	}
	/// <summary>
	/// Backs this instance.
	/// </summary>
	void Back() {
		
		Application.LoadLevel("Menu");
	}
	
	/// <summary>
	/// Changes the material.
	/// </summary>
	/// <param name='m'>
	/// Object.
	/// </param>
	void changemat(GameObject m) {
		
		if (m) {
			Renderer[] list = m.GetComponentsInChildren<Renderer>();
			if (list != null) {
				foreach (Renderer r in list) {
					// Highlight: renderers with pista_RC materials get new copies of om1 or om2,
					// and changematback puts copies of m1 or m2 back.
					if (r.material.name.Contains("pista_RC") && !r.material.name.Contains("pista_RC_adicional")) {
						r.material = new Material(om1);
					}
					if (r.material.name.Contains("pista_RC_adicional")) {
						r.material = new Material(om2);
					}
				}
			}
		}
		return;
	}
	/// <summary>
	/// Changemats the back.
	/// </summary>
	/// <param name='m'>
	/// Object.
	/// </param>
	void changematback(GameObject m) {
		
		if (m) {
			Renderer[] list = m.GetComponentsInChildren<Renderer>();
			if (list != null) {
				foreach (Renderer r in list) {
					if (r.material.name.Contains("pista_RC") && !r.material.name.Contains("pista_RC_adicional")) {
						r.material = new Material(m1);
					}
					if (r.material.name.Contains("pista_RC_adicional")) {
						r.material = new Material(m2);
					}
				}
			}
		}
		return;
	}
	
	/// <summary>
	/// Movimenta a camera enquanto a pista esta em edição
	/// </summary>
	void MovimentaTela2D()
	{
		
		// Mouse panning everywhere except iOS and Android, which use touch.
		if ( Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
			
			if (Input.GetMouseButton(0)) {
				if (Input.GetMouseButtonDown(0)) {
					lastTouchPos = Input.mousePosition;
				} //salva a posição anterior para fazer o lerp.
				
				
				if (!Input.GetMouseButtonUp(0)) {
					
					Ray r =  mainCam.camera.ScreenPointToRay(lastTouchPos);
					Ray r2 =  mainCam.camera.ScreenPointToRay(Input.mousePosition);
					
					RaycastHit hit = new RaycastHit();
					if (Physics.Raycast(r, out hit)) {
						if (hit.collider.gameObject.layer != 8 && hit.collider.gameObject.layer != 9) {
							lastTouchWorldPos = hit.point + Vector3.up * zoom;
							
						}
					}
					if (Physics.Raycast(r2, out hit)) {
						if (hit.collider.gameObject.layer != 8 && hit.collider.gameObject.layer != 9) {
							curTouchWorldPos = hit.point + Vector3.up * zoom;
						}
						else {
							// When the current pointer hits layer 8 or 9, the pan is skipped for
							// this frame.
							return;
						}
					}
					
					// Both pointer positions are projected onto the scene. Moving the camera by
					// the negated difference keeps the grabbed point under the pointer. Lerp with
					// t = 1 gives the target itself.
					Vector3 move = curTouchWorldPos - lastTouchWorldPos;
					lastTouchPos = Input.mousePosition;
					
					move = new Vector3( -move.x,0,-move.z);
					
					mainCam.position = Vector3.Lerp(mainCam.position, mainCam.position + move, 1);
					
				}
				
			}
		}
		else {
			if (!isTouching && Input.touchCount > 0) {
				foreach (Touch b in Input.touches) {
					if (b.phase == TouchPhase.Began) {
						touchStart = b;
						isTouching = true;
						lastTouchPos = b.position;
						break;
					}
				}
			}
			if (isTouching && Input.touchCount > touchStart.fingerId) {
				
				Touch moveTouch = Input.GetTouch(touchStart.fingerId);
				if (moveTouch.phase == TouchPhase.Moved) {
					Ray r =  mainCam.camera.ScreenPointToRay(lastTouchPos);
					Ray r2 =  mainCam.camera.ScreenPointToRay(moveTouch.position);
					
					RaycastHit hit = new RaycastHit();
					if (Physics.Raycast(r, out hit)) {
						if (hit.collider.gameObject.layer != 8 && hit.collider.gameObject.layer != 9) {
							lastTouchWorldPos = hit.point + Vector3.up * zoom;
							
						}
					}
					if (Physics.Raycast(r2, out hit)) {
						if (hit.collider.gameObject.layer != 8 && hit.collider.gameObject.layer != 9) {
							curTouchWorldPos = hit.point + Vector3.up * zoom;
						}
						else {
							return;
						}
					}
					
					Vector3 move = curTouchWorldPos - lastTouchWorldPos;
					
					lastTouchPos = Input.mousePosition;
					
					move = new Vector3( -move.x,0, -move.z);

					// valor é diferente para tablet e celular.
					if (Screen.width <= 480)
					{
						// Touch moves under 2.3 units on screens up to 480 wide, or under 1.1
						// elsewhere, are ignored.
						if ((Mathf.Abs(move.x) > 2.3f) || (Mathf.Abs(move.z) > 2.3f))
						{
							mainCam.position = Vector3.Lerp(mainCam.position, mainCam.position + move, 1);
						}
					}
					else
					{
						if ((Mathf.Abs(move.x) > 1.1f) || (Mathf.Abs(move.z) > 1.1f))
						{
							mainCam.position = Vector3.Lerp(mainCam.position, mainCam.position + move, 1);
						}
					}

				}
				else if (moveTouch.phase == TouchPhase.Ended) {
					isTouching = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Passa a nova posição que a camera que deve ser transladada.
	/// </summary>
	void MovimentaTelaOrbit()
	{
		
		// OrbitCam nesta implementação gira ao redor do alvo informado

		// rotina pra pegar a peça manipulada pela última vez, que esta em index
		// ou, se pista fechada, a reta inicial
		
		if ( index == -1 )
		{
			// The orbit target is the start line when nothing is placed or the track is closed;
			// otherwise it is the last handled piece.
			orbitCamScript.target = largada.position;
		}
		else
			if ( pecascolocadas[index] && pistaFechada == false )
		{
			
			orbitCamScript.target = pecascolocadas[index].transform.position;
		}
		else
		{
			// faz o focotarger ser a reta inicial da pista
			orbitCamScript.target = largada.position;
		}
		
		if (  Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android )
		{
			orbitCamScript.orbit_mouse();
		}
		else
			orbitCamScript.orbit_touch();

	}
}
