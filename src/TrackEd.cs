/*
 * Editor-only track builder: Update polls inspector flags each frame and runs building, clearing,
 * saving or loading of the track described by pistavec. Building walks pistavec, spawns pecas[id]
 * at the end pose of the previous piece, and links four waypoint lanes through nextWay.Proximo
 * into loops back to the wayprimeiro heads. Saving and loading keep pistavec in PlayerPrefs under
 * Pistanome. Clearing finds placed pieces by pistavec index, so it must run while pistavec still
 * matches them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrackEd : MonoBehaviour {
	
	public bool ISEditor=false;
	
	
	public GameObject Paidetodos;
	public bool GeraPista=false;
	public bool MataPista=false;
	public bool GravaPista=false;
	public bool CarregaPista=false;
	public string Pistanome="Nova1";
	/// <summary>
	/// Piece ids indexing pecas; pecascolocadas[i] holds the instance built for pistavec[i], so it
	/// must be at least as long as pistavec.
	/// </summary>
	public int[] pistavec;
	public GameObject[] pecas;
	public int indextrack=0;
	public GameObject[] pecascolocadas;
	
	/// <summary>
	/// Last waypoint reached in each lane during a build; the next piece links onward from it.
	/// </summary>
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
	
	/// <summary>
	/// True after a build and false after a clear; Update uses it to decide whether a build must
	/// clear first.
	/// </summary>
	private bool  aready;
	
	public Transform largada;
	private Transform child;


	
	// Use this for initialization
	void Start () {
		HeyzapLib.load("YOUR_HEYZAP_APP_ID");
		// Outside the editor the object removes itself, so none of these actions run in a player
		// build.
		if(!Application.isEditor){
			Destroy(gameObject);
		}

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
	// Each piece spawns at positione and rotatione, which then move to that piece's locator1, so
	// pieces chain end to end: a piece spawned at (0,0,0) whose locator1 lies at (0,0,10) puts the
	// next one at (0,0,10).
	for(int i=0;i<pistavec.Length;i++){
		
		if(pecas[pistavec[i]]){
			
			pecascolocadas[i]=(GameObject)Instantiate(pecas[pistavec[i]],positione,rotatione);
			// Instantiate names the copy after the prefab, and the index suffix keeps two copies
			// of one prefab apart, so the root-level GameObject.Find paths below reach this piece.
			pecascolocadas[i].name=pecascolocadas[i].name+i.ToString();
			if(pistavec[i]==10){
				// Piece 10 has its joint2 detached to the scene root at the origin; MataPistaF
				// destroys it separately because it is no longer under the piece. A joint of an
				// earlier 10 in the list lies at the same pose and is destroyed first.
				if(child){
					DestroyImmediate(child.gameObject);
				}
				child=pecascolocadas[i].transform.FindChild("joint2").transform;
				child.transform.parent=null;
				child.position=Vector3.zero;
				child.transform.rotation=Quaternion.Euler(rotacaoinicial);
				positione=pecascolocadas[i].transform.FindChild("locator1").transform.position;
				
			}
				positione=pecascolocadas[i].transform.Find("locator1").transform.position;
			
				
				//Definido proximos waypoints
				nextWay wp1 = (nextWay)wayatual1.GetComponent ("nextWay");
			// The lane's previous waypoint links to this piece's W1p when present, else to W1u;
			// afterwards the lane always continues from W1u.
			if(GameObject.Find("/"+pecascolocadas[i].name+"/W1p")){
				wayatual1=GameObject.Find("/"+pecascolocadas[i].name+"/W1p");
				wp1.Proximo=wayatual1;
				// On the last entry the lane closes: the new W1p points back to wayprimeiro1.
				if(i==(pistavec.Length-1)){
					((nextWay)wayatual1.GetComponent ("nextWay")).Proximo=wayprimeiro1;
				}
				}else{
					wayatual1=GameObject.Find("/"+pecascolocadas[i].name+"/W1u");
		    		wp1.Proximo=wayatual1;
					// On the last entry the lane closes back to its first waypoint, as the W?p branch does.
					if(i==(pistavec.Length-1)){
					wp1.Proximo=wayprimeiro1;
					}
				}
				
				wayatual1=GameObject.Find("/"+pecascolocadas[i].name+"/W1u");
					
					//Definido proximos waypoints
					nextWay wp2 = (nextWay)wayatual2.GetComponent ("nextWay");
			// Lanes 2 to 4 repeat lane 1's linking with their own W?p and W?u children.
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
				
			
			// The next piece takes its rotation from locator1, and this transform is moved to that
			// attach pose too.
			if(pecascolocadas[i].transform.Find("locator1")!=null){
					angulo=pecascolocadas[i].transform.Find("locator1").transform.rotation.eulerAngles;
					rotatione=Quaternion.Euler(angulo);
					}
			transform.position=positione;
			transform.rotation=rotatione;
			}
		
		
		}
		// Parenting keeps each piece's world pose, so moving Paidetodos afterwards shifts the
		// whole track to largada's locator1; the detached joint2 is not under it and stays put.
		if(Paidetodos){
			for(int i=0;i<pistavec.Length;i++){
				if(pecas[pistavec[i]])
				pecascolocadas[i].transform.parent=Paidetodos.transform;
			}
			
		Paidetodos.transform.position=largada.Find("locator1").transform.position;
		}
	}
	
	/// <summary>
	/// Resets this transform to the origin so the next build starts there, destroys placed pieces
	/// by pistavec index, then replaces Paidetodos with a fresh empty object.
	/// </summary>
	private void MataPistaF(){
		MataPista=false;
		aready=false;
		positione=Vector3.zero;
		transform.rotation=Quaternion.Euler(Vector3.zero);
		transform.position=new Vector3(0,0,0);
		
		
		for(int i=0;i<pistavec.Length;i++){
		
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
			
			// Clears with the old pistavec before loading the new one; there is no return, so a
			// MataPista flag set at the same time is handled after this rebuild in the same frame.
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
