/*
 * Shows the player's downloaded tracks one at a time. Start reads the saved name list and each
 * track's info from PlayerPrefs, and the arrows or swipes step an index through them. Callers do
 * not build directly: they raise public flags such as GeraPista, and Update acts on them in a
 * fixed order, tearing down the pieces and rebuilding the shown design. Building chains prefab
 * pieces end to end, placing each at the pose that the previous piece's locator1 left in positione
 * and rotatione, and then centres a pivot that Update slowly spins. Race, edit, browse and details
 * pass state to other scenes through static fields before loading them.
 */
using UnityEngine;

public class DownloadedTrackLoad : MonoBehaviour {
	
	/// <summary>
	/// Euler angles of the last locator1 read while building; rotatione is rebuilt from them.
	/// </summary>
	public Vector3 angulo = Vector3.zero;

	public GameObject Paidetodos;
	public GameObject copyScale;
	
	/// <summary>
	/// Request flags polled by Update; each handler clears its own flag, so one raise gives one
	/// action.
	/// </summary>
	public bool GeraPista=false;
	public bool MataPista=false;
	public bool GravaPista=false;
	public bool CarregaPista=false;
	
	/// <summary>
	/// Current design: each entry is an index into pecas, and pecascolocadas holds the instance
	/// built for the same index, so it needs at least as many slots as this array.
	/// </summary>
	public int[] pistavec;
	public GameObject[] pecas;
	public int indextrack = 1;
	
	public GameObject[] pecascolocadas  ;
	public Quaternion rotatione;
	public Vector3 positione;
	
	public SpriteText Titulo;
	public GameObject botaoRace;
	public GameObject botaoBrowse;
	private bool aready = false;
	
	/// <summary>
	/// Start pose of the chain; building moves the root here and teardown returns this object here.
	/// </summary>
	public Transform largadapivo;
	private Transform child;
	
	/// <summary>
	/// Index into Pistas of the track being shown.
	/// </summary>
	public int numerodapista = 0;
	public Transform centro;
	
	public SpriteText bestTime;
	public GameObject setas;
	
	public GameObject[] moedas;
	private Transform paidasMoedas;
	
	public GameObject setaNext;
	public GameObject setaPrev;
	
	private Vector3 posicaoinicial = new Vector3(0.0f,0.0f,0.0f);
	private Vector3 rotacaoinicial = new Vector3(0.0f,0.0f,0.0f);
	
	public static int peca = 1;
	
	public static int PistaAtualID;
	
	public System.Collections.Generic.List<CustomTrackInfo> Pistas = new System.Collections.Generic.List<CustomTrackInfo>();
	
	public UIPanelManager panelManager;
	public ShareTrackManager detailsManager;
	
	/// <summary>
	/// Formats seconds as m:ss.cc; e.g. 75.5 gives sec 75, minutes 1, seconds 15 and hundredths 50,
	/// so "1:15.50".
	/// </summary>
	string formata(float timer){
		int sec = Mathf.FloorToInt(timer);  
		int mny = sec / 60; 
        int sec2 = sec % 60; 
        int per2 = Mathf.FloorToInt((timer - sec) * 100);
        string secStr= System.String.Concat((sec2 < 10 ? "0" : ""),sec2);
        string per2s= System.String.Concat((per2 < 10 ? "0" : ""),per2);
		return mny + ":" + secStr + "." + per2s;
	}
	
	void Start ()
	{
		
		setaPrev.SetActiveRecursively(false);
		
		// The coin group's children are hidden while the group itself stays active.
		if(moedas.Length>0){
			bestTime.Text = HTRUtils.FmtTime(MainScript.MelhoresTempos[0]);
			paidasMoedas = moedas[0].transform.parent;
			paidasMoedas.gameObject.SetActiveRecursively(false);
			paidasMoedas.gameObject.active=true;
		}
		
		// Each saved name keys a string array under "trackInfo_" + name, and CustomTrackInfo is
		// built from that array.
		string[] pistanomes = PlayerPrefsX.GetStringArray("pistaNomes_downloaded");
		
		if(pistanomes.Length > 0)
		{
			for (int i=0;i < pistanomes.Length;i++)
			{
				CustomTrackInfo pista = new CustomTrackInfo (PlayerPrefsX.GetStringArray ("trackInfo_" + pistanomes[i]));
				Pistas.Add(pista);
			}
			
			if(moedas.Length>0)
				bestTime.Text = HTRUtils.FmtTime(Pistas[0].BestLap);
			
			MudarLayout();
			// Update builds the first track on a later frame.
			GeraPista = true;
		}
		else
		{
			// With nothing downloaded, the scene goes straight to browsing.
			Browse();
			return;
		}
		
		// A single track leaves nothing to step to.
		if(Pistas.Count==1){
			setaNext.SetActiveRecursively(false);
		}
		
	}
	void GeraPistaM (int indicedaspistas)
	{
		GeraPista = false;
		aready = true;
		float xMax = 0;
		float xMin = 0;
		float zMax = 0;
		float zMin = 0;

		// The root holds all placed pieces, so teardown can remove them together.
		if (Paidetodos)
		{
			Paidetodos.transform.position =largadapivo.transform.position;
			
		}
		else
		{
			Paidetodos =new GameObject("Paidetodos");
		}
		
		// A track with no design leaves an empty root and a reset pose.
		if(Pistas[indicedaspistas].TrackDesign==null)
		{
			positione = Vector3.zero;
			
			rotatione =Quaternion.Euler(Vector3.zero);
			
			return;
		}
		
			pistavec = PlayerPrefsX.ConvertStringtoIntArray(Pistas[indicedaspistas].TrackDesign);
			
		// Placement starts from this object's pose, which MataPistaF has reset to the start pivot.
		positione =transform.position;
		
		rotatione=transform.rotation;
		
		for (int i=0;i<pistavec.Length;i++)
		{
			if(pecas[pistavec[i]])
			{
				pecascolocadas[i]=(GameObject)Instantiate(pecas[pistavec[i]],positione,rotatione);
				pecascolocadas[i].name=pecascolocadas[i].name+i.ToString();
				
				// Piece 10 has its "joint2" detached to the scene root at the origin; MataPistaF
				// destroys it through child. A joint of an earlier 10 lies at the same pose and is
				// destroyed first.
				if(pistavec[i]==10)
				{
					if(child){DestroyImmediate(child.gameObject);}
					child = pecascolocadas[i].transform.FindChild("joint2").transform;
					child.transform.parent = null;
					child.position = Vector3.zero;
					child.transform.rotation = Quaternion.Euler(rotacaoinicial);
					positione = pecascolocadas[i].transform.FindChild("locator1").transform.position;
					
				}
				// Bounds come from each piece's placement point and start at 0, so they always
				// include the origin; e.g. pieces at x 0, 40 and 80 give a centre x of 40.
				if (pecascolocadas[i].transform.position.x  >xMax)
				{
					xMax=pecascolocadas[i].transform.position.x;
				}
				if (pecascolocadas[i].transform.position.x  <xMin)
				{
					xMin=pecascolocadas[i].transform.position.x;
				}
				if (pecascolocadas[i].transform.position.z  >zMax)
				{
					zMax=pecascolocadas[i].transform.position.z;
				}
				if (pecascolocadas[i].transform.position.z  <zMin)
				{
					zMin=pecascolocadas[i].transform.position.z;
				}
				// The end locator of this piece becomes the start pose of the next one, and this
				// object is moved along with it.
				if (pecascolocadas[i].transform.Find("locator1") != null ) { 
				positione = pecascolocadas[i].transform.Find("locator1").transform.position;
				angulo = pecascolocadas[i].transform.Find("locator1").transform.rotation.eulerAngles;
				rotatione = Quaternion.Euler(angulo);
				}
				transform.position=positione;
				transform.rotation=rotatione;
				pecascolocadas[i].transform.parent = Paidetodos.transform;
			}
			
		}
			
		centro.position = new Vector3((xMax+xMin)/2,0,(zMax+zMin)/2);
	}
	void MataPistaF ()
	{
		MataPista = false;
		aready = false;

		positione=largadapivo.transform.position;
		transform.rotation=Quaternion.Euler(Vector3.zero);
		transform.position=largadapivo.transform.position;
		
		// Uses the same test as building, so only filled slots are destroyed.
		for (int i=0;i<pistavec.Length;i++)
		{
			if(pecas[pistavec[i]])
			{
				DestroyImmediate(pecascolocadas[i]);
			}
		}
		// After DestroyImmediate, Unity's null check treats the root as gone, so a fresh empty
		// root is made.
		DestroyImmediate(Paidetodos);
		if(child){DestroyImmediate(child.gameObject);}
		if (!Paidetodos)
		{
			Paidetodos =new GameObject("Paidetodos");
		}
	}


	
	void GravaPistaF()
	{
		GravaPista = false;
		// The key is the shown track's name.
		PlayerPrefsX.SetIntArray(Pistas[numerodapista].TrackName,pistavec);
	}
	void CarregaPistaF ()
	{
		CarregaPista = false;
		// Only a design saved under the track's name replaces the current one; otherwise the old
		// design is rebuilt.
		if (PlayerPrefs.HasKey(Pistas[numerodapista].TrackName))
		{
			pistavec = PlayerPrefsX.GetIntArray(Pistas[numerodapista].TrackName);
			Pistas[numerodapista].TrackDesign = HTRUtils.IntArrayToString(pistavec);
		}
	}
	void Update ()
	{
		// Order matters: a save wins and skips the rest of the frame; a load rebuilds the pieces
		// itself; a build request tears down and rebuilds; otherwise the pivot turns by a fifth of
		// the frame time.
		if (GravaPista)
		{
			GravaPistaF();
			return;
		}
		else if (CarregaPista)
		{
			MataPistaF();
			CarregaPistaF();
			GeraPistaM(numerodapista);
		}
		if (GeraPista == true)
		{
			MataPistaF();
			GeraPistaM(numerodapista);
			return;
		}
		else if(MataPista)
		{
			MataPistaF();
			return;
		}
		else
		{
			if(centro)
			centro.transform.RotateAroundLocal(Vector3.up, Time.deltaTime/5);
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			back();
		}
		
		
		// The warning panel is brought in only when it is not already the current panel.
		if(Pistas.Count == 0 && panelManager.CurrentPanel.name != "EMPTY WARN")
		{
			panelManager.BringIn("EMPTY WARN");
		}
	}
	void MudarLayout()
	{
		Titulo.Text = Pistas[numerodapista].TrackName;
		if(moedas.Length>0){
			// A track named EMPTY hides the title and the race and browse buttons.
			bool vazia = Titulo.Text == "EMPTY";
			Titulo.transform.gameObject.SetActiveRecursively(!vazia);
			botaoRace.SetActiveRecursively(!vazia);
			botaoBrowse.SetActiveRecursively(!vazia);;
		}
	}
	
	void next(){
		
		// Example with three tracks at index 1: next moves to 2, and because 2 + 1 equals the
		// count it hides the next arrow; at the last index the index stays put.
		if(Pistas.Count < 2)
			return;
		
		if((numerodapista+1)<Pistas.Count){
			numerodapista++;
		}
		
		if((numerodapista+1)==Pistas.Count){
			setaNext.SetActiveRecursively(false);
		}
		
		setaPrev.SetActiveRecursively(true);
		// The arrow being shown takes its scale from copyScale.
		setaPrev.transform.localScale = copyScale.transform.localScale;
		
		if(moedas.Length>0){
			paidasMoedas.gameObject.SetActiveRecursively(false);
			paidasMoedas.gameObject.active=true;
			bestTime.Text = HTRUtils.FmtTime(Pistas[numerodapista].BestLap);
		}
		
		GeraPista=true;
		MudarLayout();
		
	}
	void prev(){
		
		if(Pistas.Count < 2)
			return;
		
		// At index 0 the index stays and the previous arrow stays hidden.
		if(numerodapista>0){
			numerodapista--;
		}
		if(numerodapista==0){
			setaPrev.SetActiveRecursively(false);
		}
		
		setaNext.SetActiveRecursively(true);
		setaNext.transform.localScale = copyScale.transform.localScale;
		
		if(moedas.Length>0){
			paidasMoedas.gameObject.SetActiveRecursively(false);
			paidasMoedas.gameObject.active=true;
			bestTime.Text = HTRUtils.FmtTime(Pistas[numerodapista].BestLap);
		}
		
		GeraPista=true;
		MudarLayout();
	}
	void back(){
		LoadingScript.LoadNextLevel("Menu");
	}
	void run(){
		MainScript.playerTrackName = Titulo.Text;
		// The player scene is given the design, the info and the flags through these statics;
		// backToScene brings it back here.
		TrackEdPlayer.pistavecRunServerTrack=PlayerPrefsX.ConvertStringtoIntArray(Pistas[numerodapista].TrackDesign);
		TrackEdPlayer.trackInfoRunServerTrack = Pistas[numerodapista];
		
		MainScript.isCustomTrack=true;
		MainScript.isContestTrack=false;
		MainScript.isServerTrack = true;
		HUDController.backToScene = "TrackselectionDownloaded";
		LoadingScript.LoadNextLevel("PistaPlayer");
	}
	void Browse(){
		// These flags tell the selection scene to list tracks and to return here.
		PistasPlayers.DetailsPista=false;
		PistasPlayers.detailshared = false;
		PistasPlayers.returnToDownloadedTracks = true;
		LoadingScript.LoadNextLevel("SelectionPistasPlayers");
	}
	void Edit ()
	{
		// The editor takes a design under "<name>_track" in as a new track of the player's own.
		PlayerPrefsX.SetIntArray(Titulo.Text + "_track", PlayerPrefsX.ConvertStringtoIntArray(Pistas[numerodapista].TrackDesign));
		// Pistanome points the editor at the key written above.
		TrackEditor.Pistanome=Titulo.Text;
		LoadingScript.LoadNextLevel("Editor");
	}
	void Details(){
		PistasPlayers.returnToDownloadedTracks = true;
		PistasPlayers.DetailsPista=true;
		PistasPlayers.detailshared = true;
		
		
		// The track id is left in a static field for the next scene, with the details flags set.
		PistaAtualID = Pistas[numerodapista].TrackID;
		
		print(numerodapista+"-- trackID --"+ Pistas[numerodapista].TrackID);
		
		LoadingScript.LoadNextLevel("SelectionPistasPlayers");
	}
}
