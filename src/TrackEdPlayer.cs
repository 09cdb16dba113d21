/*
 * Builds a player's custom track at runtime: Start picks the design from one of three sources,
 * builds it once and sets MainScript.isPlayerTrack. In order of precedence the sources are older
 * PlayerPrefs keys ending in _track and _record, converted to a CustomTrackInfo, saved under
 * _trackInfo and deleted; a saved _trackInfo entry; and the static pair filled by
 * RestartPistasPlayersScene. Building chains pieces and links four waypoint lanes, stopping at the
 * first -1 in pistavec, and Update's flags drive rebuild, clear, save and load while the component
 * lives.
 */
using UnityEngine;

public class TrackEdPlayer : MonoBehaviour {
	
	public bool ISEditor=false;
	
	
	public GameObject Paidetodos;
	public bool GeraPista=false;
	public bool MataPista=false;
	public bool GravaPista=false;
	public bool CarregaPista=false;
	public string Pistanome="Nova1";
	public int[] pistavec;
	/// <summary>
	/// Carries a design across a scene reload: set by RestartPistasPlayersScene, read and nulled by
	/// Start.
	/// </summary>
	public static int[] pistavecRunServerTrack;
	public GameObject[] pecas;
	public int indextrack=0;
	public GameObject[] pecascolocadas;
	
	private GameObject wayatual1 ;
	private GameObject wayatual2 ;
	private GameObject wayatual3 ;
	private GameObject wayatual4 ;
	public GameObject wayprimeiro1 ;
	public GameObject wayprimeiro2 ;
	public GameObject wayprimeiro3;
	public GameObject wayprimeiro4;
	
	public static int peca=1;
	public Quaternion rotatione;
	public Vector3 positione;
	public Vector3 angulo=Vector3.zero;
	public bool work=true;
	private Vector3 rotacaoinicial=new Vector3(0,0,0);
	
	private bool  aready;
	
	public Transform largada;
	private Transform child;

	private CustomTrackInfo trackInfo;
	public static CustomTrackInfo trackInfoRunServerTrack;

	
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey(MainScript.playerTrackName+"_track")){
			int[] pistavecTemp = PlayerPrefsX.GetIntArray(MainScript.playerTrackName+"_track");
			trackInfo = new CustomTrackInfo();
			Pistanome = trackInfo.TrackName = MainScript.playerTrackName;
			trackInfo.TrackDesign = HTRUtils.IntArrayToString(pistavecTemp);
			trackInfo.BestLap = PlayerPrefs.GetFloat(MainScript.playerTrackName+"_record");
			trackInfo.IsPlayer = true;
			// Together with the save below, deleting the old keys makes this conversion run once;
			// later Starts read _trackInfo.
			PlayerPrefs.DeleteKey(MainScript.playerTrackName+"_track");
			PlayerPrefs.DeleteKey(MainScript.playerTrackName+"_record");
			// A design ending in piece 10 counts as closed; an empty design leaves IsClosed at its
			// default.
			if(pistavecTemp.Length != 0){
				if(pistavecTemp[pistavecTemp.Length - 1] == 10){
					trackInfo.IsClosed = true;
				}
			}

			PlayerPrefsX.SetStringArray(MainScript.playerTrackName+"_trackInfo",trackInfo.ToStringArray());
		}else{
			if(PlayerPrefs.HasKey(MainScript.playerTrackName+"_trackInfo")){
				trackInfo = new CustomTrackInfo(PlayerPrefsX.GetStringArray(MainScript.playerTrackName+"_trackInfo"));
			}else{
				if(trackInfoRunServerTrack != null){
					NetworkRecords.idCustomTrack = (trackInfoRunServerTrack.TrackID).ToString();
					trackInfo = trackInfoRunServerTrack;
					// Cleared once taken so a later Start without a new handoff does not reuse
					// them.
					trackInfoRunServerTrack = null;
					pistavec = pistavecRunServerTrack;
					pistavecRunServerTrack = null;
				}
			}
		}

		// trackInfo is set only on the branches above; if none matched the scene's own pistavec is
		// built.
		if(trackInfo != null) pistavec = PlayerPrefsX.ConvertStringtoIntArray(trackInfo.TrackDesign);
		GeraPistaM();
		MainScript.isPlayerTrack = true;
		// With the component gone, Update's flag handling no longer runs outside the editor.
		if(!Application.isEditor){
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Stores the current design for the next Start, which uses it only if neither the _track nor
	/// the _trackInfo key exists for the player's track name.
	/// </summary>
	public void  RestartPistasPlayersScene(){
		pistavecRunServerTrack = pistavec;
		trackInfoRunServerTrack = trackInfo;
	}

	private void  GeraPistaM(){
		GeraPista=false;
		aready=true;
		
		wayatual1=wayprimeiro1;
		wayatual2=wayprimeiro2;
		wayatual3=wayprimeiro3;
		wayatual4=wayprimeiro4;
		
		positione=transform.position;
		rotatione=transform.rotation;
	for(int i=0;i<pistavec.Length;i++){
			// -1 ends the design: {3, 5, 10, -1, -1} builds three pieces and ignores the rest.
			if(pistavec[i] == -1){
				break;
			}
			if(pecas[pistavec[i]]){
				pecascolocadas[i]=(GameObject)Instantiate(pecas[pistavec[i]],positione,rotatione);
				pecascolocadas[i].name=pecascolocadas[i].name+i.ToString();
				// joint2 of piece 10 moves to the scene root at the origin with zero rotation;
				// child keeps only the latest such joint, which MataPistaF destroys.
				if(pistavec[i]==10){
					child=pecascolocadas[i].transform.FindChild("joint2").transform;
					child.transform.parent=null;
					child.position=Vector3.zero;
					child.transform.rotation=Quaternion.Euler(rotacaoinicial);
					positione=pecascolocadas[i].transform.FindChild("locator1").transform.position;
				
				}
				// The next piece spawns at this piece's locator1, chaining pieces end to end.
				positione=pecascolocadas[i].transform.Find("locator1").transform.position;
			
				
				//Definido proximos waypoints
				nextWay wp1 = (nextWay)wayatual1.GetComponent ("nextWay");
			// Each lane links its previous waypoint to this piece's W1p when present, else W1u,
			// then continues from W1u; at the last array index the lane closes back to
			// wayprimeiro1.
			if(GameObject.Find("/"+pecascolocadas[i].name+"/W1p")){
				wayatual1=GameObject.Find("/"+pecascolocadas[i].name+"/W1p");
				wp1.Proximo=wayatual1;
				if(i==(pistavec.Length-1)){
					((nextWay)wayatual1.GetComponent ("nextWay")).Proximo=wayprimeiro1;
				}
				}else{
					wayatual1=GameObject.Find("/"+pecascolocadas[i].name+"/W1u");
		    		wp1.Proximo=wayatual1;
					if(i==(pistavec.Length-1)){
					wp1.Proximo=wayprimeiro1;
					}
				}
				
				wayatual1=GameObject.Find("/"+pecascolocadas[i].name+"/W1u");
					
					//Definido proximos waypoints
					nextWay wp2 = (nextWay)wayatual2.GetComponent ("nextWay");
			// Lanes 2 to 4 follow lane 1's pattern with their own children.
			if(GameObject.Find("/"+pecascolocadas[i].name+"/W2p")){
			wayatual2=GameObject.Find("/"+pecascolocadas[i].name+"/W2p");
			wp2.Proximo=wayatual2;
			if(i==(pistavec.Length-1)){
				((nextWay)wayatual2.GetComponent ("nextWay")).Proximo=wayprimeiro2;
			}
			}else{
					wayatual2=GameObject.Find("/"+pecascolocadas[i].name+"/W2u");
		    		wp2.Proximo=wayatual2;
					if(i==(pistavec.Length-1)){
					wp2.Proximo=wayprimeiro2;
					}
			}
			wayatual2=GameObject.Find("/"+pecascolocadas[i].name+"/W2u");
					
					//Definido proximos waypoints
					nextWay wp3 = (nextWay)wayatual3.GetComponent ("nextWay");
			if(GameObject.Find("/"+pecascolocadas[i].name+"/W3p")){
			wayatual3=GameObject.Find("/"+pecascolocadas[i].name+"/W3p");
			wp3.Proximo=wayatual3;
			if(i==(pistavec.Length-1)){
				((nextWay)wayatual3.GetComponent ("nextWay")).Proximo=wayprimeiro3;
			}
			}else{
			wayatual3=GameObject.Find("/"+pecascolocadas[i].name+"/W3u");
			wp3.Proximo=wayatual3;
					if(i==(pistavec.Length-1)){
					wp3.Proximo=wayprimeiro3;
					}
			
			}
			
				
				wayatual3=GameObject.Find("/"+pecascolocadas[i].name+"/W3u");
					
					//Definido proximos waypoints
					nextWay wp4 = (nextWay)wayatual4.GetComponent ("nextWay");
			if(GameObject.Find("/"+pecascolocadas[i].name+"/W4p")){
			wayatual4=GameObject.Find("/"+pecascolocadas[i].name+"/W4p");
			wp4.Proximo=wayatual4;
			if(i==(pistavec.Length-1)){
				((nextWay)wayatual4.GetComponent ("nextWay")).Proximo=wayprimeiro4;
			}
			}else{
			wayatual4=GameObject.Find("/"+pecascolocadas[i].name+"/W4u");
			wp4.Proximo=wayatual4;
					if(i==(pistavec.Length-1)){
						wp4.Proximo=wayprimeiro4;
					}
			}
			
			wayatual4=GameObject.Find("/"+pecascolocadas[i].name+"/W4u");
				
			
			// The next piece takes its rotation from locator1, and this transform moves to the new
			// attach pose.
			if(pecascolocadas[i].transform.Find("locator1")!=null){
					angulo=pecascolocadas[i].transform.Find("locator1").transform.rotation.eulerAngles;
					rotatione=Quaternion.Euler(angulo);
					}
			transform.position=positione;
			transform.rotation=rotatione;
			}
		
		
		}
		// Stops at -1 like the build, then shifts the whole track to largada's locator1; parenting
		// keeps each piece's world pose.
		if(Paidetodos){
			for(int i=0;i<pistavec.Length;i++){
				if(pistavec[i] == -1){
					break;
				}
				pecascolocadas[i].transform.parent=Paidetodos.transform;
			}
			
		Paidetodos.transform.position=largada.Find("locator1").transform.position;
		}
	}
	
	/// <summary>
	/// Resets this transform to the origin, destroys pieces by pistavec index up to the first -1,
	/// and replaces Paidetodos with an empty object, so it must run before pistavec is replaced.
	/// </summary>
	private void MataPistaF(){
		MataPista=false;
		aready=false;
		positione=Vector3.zero;
		transform.rotation=Quaternion.Euler(Vector3.zero);
		transform.position=new Vector3(0,0,0);
		
		
		for(int i=0;i<pistavec.Length;i++){
			if(pistavec[i] == -1){
				break;
			}
			if(pecas[pistavec[i]]){
				DestroyImmediate(pecascolocadas[i]);
				
			}
		
		}
		
		DestroyImmediate(Paidetodos);
		
		if(child){
			DestroyImmediate(child.gameObject);
		}
		Paidetodos=new GameObject("Paidetodos");
	}
	
	private void  GravaPistaF(){
		
		GravaPista=false;
		PlayerPrefsX.SetIntArray(Pistanome,pistavec);
	}
	
	private void  CarregaPistaF(){
		CarregaPista=false;
		// A missing key leaves pistavec unchanged.
		if(PlayerPrefs.HasKey(Pistanome)){
			pistavec= PlayerPrefsX.GetIntArray(Pistanome);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
			if(GeraPista==true && aready==true ){
				MataPistaF();
				GeraPistaM();
				return;
				
			}
			
			
			if(GravaPista){
				GravaPistaF();
				return;
			}
			
			// Clears using the old design before loading; there is no return, so a MataPista flag
			// set alongside is handled in the same frame after the rebuild.
			if(CarregaPista){
				MataPistaF();
				CarregaPistaF();
				GeraPistaM();
			}
			
			if(GeraPista==true && aready==false ){
				GeraPistaM();
				return;
				
			}
			
			if(MataPista==true){
				MataPistaF();
				return;
			}
	}
}
