/*
 * Previews the built-in tracks of one difficulty tier one at a time and launches the chosen one.
 * Each track is a string of prefab indices in Pistas. GeraPistaM lays the pieces end to end under
 * a root object, and MataPistaF removes them. UI handlers only set flags such as GeraPista, and
 * Update does the work on the next frame. Unlock state, times and scene names come from MainScript
 * arrays, offset by dificuldadeindexajust.
 */
using UnityEngine;

 public class TrackLoad : MonoBehaviour {

	public GameObject Paidetodos;

	public bool GeraPista= false;
	public bool MataPista=false;
	public bool GravaPista=false;
	public bool CarregaPista=false;
	public int[] pistavec;
	public GameObject[] pecas;	
	public int indextrack=0;
	public GameObject[] pecascolocadas;
	public Quaternion rotatione;
	public Vector3 positione;

	public string[] Pistas;
	public string Pistanome="Nova1";
	public Transform largadapivo;
	private Transform child;
	Vector3 rotacaoinicial = new Vector3(0,0,0);
	public int numerodapista=0;
	
	public Transform centro;
	public SpriteText number;
	public Vector3 angulo= Vector3.zero;
	
	public SpriteText bestTime;
	public SpriteText totalTime;
	public UISlider seletordepistas;
	
	public GameObject Prev;
	public GameObject Next;
	public GameObject Locked;

	public static int Desbloqueador=0;
	private int Npistas;
	public GameObject Run;
	public static bool Advanced;		
	public static bool Pro;
	/// <summary>
	/// Tier offset into the MainScript arrays: with 6, track 0 reads entry 6 for its times and
	/// scene, and entry 5 for its unlock state.
	/// </summary>
	public int dificuldadeindexajust=6;
	bool[] pistasDesbloqueadas;
	
	void Start (){
		pistasDesbloqueadas = new bool[10];
		// Track k is unlocked when Colocacoes[offset + k - 1] equals 1. With offset 0 there is no
		// entry before track 0, so track 0 is forced open and the loop fills slots 1 to 9.
		if(dificuldadeindexajust == 0){
			pistasDesbloqueadas[0] = true;
			Locked.SetActiveRecursively(false);
			Run.SetActiveRecursively(true);

			for(int i=0;i<dificuldadeindexajust + 9;i++){
				if(MainScript.Colocacoes[i] == 1){
					pistasDesbloqueadas[(i - dificuldadeindexajust + 1)] = true;
				}else{
					pistasDesbloqueadas[(i - dificuldadeindexajust + 1)] = false;
				}
			}
			
		}else{
			// The loop reads ten entries: with offset 6, Colocacoes[5..14] fill slots 0..9. Only
			// track 0, the one shown first, toggles Locked and Run here.
			for(int i=dificuldadeindexajust;i<=dificuldadeindexajust + 9; i++){
				if(MainScript.Colocacoes[i - 1] == 1){
					pistasDesbloqueadas[(i - dificuldadeindexajust)] = true;
					if(i == dificuldadeindexajust){
						Locked.SetActiveRecursively(false);
					}
				}else{
					pistasDesbloqueadas[(i - dificuldadeindexajust)] = false;
					if(i == dificuldadeindexajust){
						Run.SetActiveRecursively(false);
					}
				}
			}
		}
	}

	public static int peca=1;
	
	/// <summary>
	/// Gives m:ss:cc of the absolute gap to first. For example, 125.5 with first 0 gives t=125, 2
	/// minutes, 5 seconds and 50 hundredths, so "2:05:50". A positive first adds a leading plus.
	/// </summary>
	string formatarTempo(float tempo, float first){
		float segundos = Mathf.Abs(tempo - first);

		int t = Mathf.FloorToInt(segundos);
		
		int clampedMin  	=  t  / 60 ;
		int clampedSec 	=  t % 60 ;
		int clampedCent	=  Mathf.FloorToInt((segundos - t) * 100 );
		
		if (first > 0)
		{
			return ("+" + clampedMin + ":" + ((clampedSec < 10)? "0" + clampedSec : "" + clampedSec) + ":" + ((clampedCent < 10)? "0" + clampedCent : "" + clampedCent));
		}

		return (clampedMin + ":" + ((clampedSec < 10)? "0" + clampedSec : "" + clampedSec) + ":" + ((clampedCent < 10)? "0" + clampedCent : "" + clampedCent));
	}
	
	
	void GeraPistaM(int indicedaspistas)
	{
		GeraPista=false;
		
		// XZ bounds of the placed pieces; starting them at zero keeps the origin inside the box.
		float mox = 0;
		float mix = 0;
		float moz = 0;
		float miz = 0;
				
		if(Paidetodos){
			Paidetodos.transform.position = largadapivo.transform.position;	
		}else{
			Paidetodos = new GameObject("Paidetodos");	
		}
		
		// Separa as partes do array da pista		
		pistavec= PlayerPrefsX.ConvertStringtoIntArray(Pistas[indicedaspistas].Trim());		
		
		positione = transform.position;
		rotatione = transform.rotation;
		
		//Instancia as pecas pelo indice do prefab
		for (int i=0; i<pistavec.Length; i++){
			
			// A null slot in pecas is skipped: nothing is spawned or reparented for it.
			if(pecas[pistavec[i]]){
			pecascolocadas[i] = (GameObject)Instantiate(pecas[pistavec[i]], positione , rotatione);
			
			pecascolocadas[i].name = pecascolocadas[i].name + i.ToString();
				//caso seja a peca de largada faz a rotacao
				if(pistavec[i]==10)
				{
					// Piece 10 is the start piece: its joint2 child is detached, moved to the
					// origin with rotacaoinicial, and kept in child so that MataPistaF can destroy
					// it.
					child = pecascolocadas[i].transform.FindChild("joint2").transform;
					child.transform.parent = null;
					child.position = Vector3.zero;
					child.transform.rotation = Quaternion.Euler(rotacaoinicial);
					positione = pecascolocadas[i].transform.FindChild("locator1").transform.position;
				}
							
				if(pecascolocadas[i].transform.position.x > mox)mox=pecascolocadas[i].transform.position.x;
				if(pecascolocadas[i].transform.position.x < mix)mix=pecascolocadas[i].transform.position.x;
				if(pecascolocadas[i].transform.position.z > moz)moz=pecascolocadas[i].transform.position.z;
				if(pecascolocadas[i].transform.position.z < miz)miz=pecascolocadas[i].transform.position.z;
				
				// locator1 marks where the next piece attaches and how it turns; a piece without
				// it leaves the cursor where it was.
				if(pecascolocadas[i].transform.Find("locator1") != null ){
					positione = pecascolocadas[i].transform.Find("locator1").transform.position;
					angulo = pecascolocadas[i].transform.Find("locator1").transform.rotation.eulerAngles;
					rotatione = Quaternion.Euler(angulo);
				}
				transform.position = positione;
				transform.rotation = rotatione;
				pecascolocadas[i].transform.parent = Paidetodos.transform;
			}
		}
		// Pieces spanning x from -4 to 10 and z from 0 to 6 put the spinning pivot at (3, 0, 3).
		centro.position = new Vector3((mox+mix)/2,0,(moz+miz)/2 );
		
	}
	
	
	
	/// <summary>
	/// Undoes GeraPistaM, using the same null-prefab test so that the indices line up. A destroyed
	/// Unity object compares equal to null, so an empty root is recreated for the next build.
	/// </summary>
	void MataPistaF(){
		MataPista=false;
		
		positione = largadapivo.transform.position;
		transform.rotation= Quaternion.Euler(Vector3.zero);	
		transform.position = largadapivo.transform.position;
		
		for (int i=0; i<pistavec.Length; i++){
				
			if(pecas[pistavec[i]]){
				DestroyImmediate(pecascolocadas[i]);				
			}
			
	  	}
			
		DestroyImmediate(Paidetodos);
		if(child){ DestroyImmediate(child.gameObject);	}
		
		if(!Paidetodos){
			Paidetodos = new GameObject("Paidetodos");
		}
		
	}
	

		
		
		void GravaPistaF()
		{
			GravaPista=false;
			PlayerPrefsX.SetIntArray(Pistanome,pistavec);
		
		}
		
		void CarregaPistaF()
		{
			CarregaPista = false;
			
			// Only an existing save replaces the current track's string, which the following
			// GeraPistaM call then builds.
			if( PlayerPrefs.HasKey(Pistanome)){
				pistavec = PlayerPrefsX.GetIntArray(Pistanome);
				Pistas[numerodapista] = HTRUtils.IntArrayToString(pistavec);
			}
		}
	
	
	void Update () {
		
		// atualizar textos
		bestTime.Text = formatarTempo(MainScript.MelhoresTempos[numerodapista + dificuldadeindexajust],0);
		totalTime.Text = formatarTempo(MainScript.TotalTempos[numerodapista + dificuldadeindexajust],0);
		
		// Save, rebuild and teardown each end the frame early; load falls through to the rest of
		// the frame after rebuilding.
		if (GravaPista)
		{
			GravaPistaF();
			return;
		}
		if(CarregaPista){ MataPistaF(); CarregaPistaF(); GeraPistaM(numerodapista); }
		
		if(GeraPista ) 
		{ 
			MataPistaF(); GeraPistaM(numerodapista); 
			return;
		}
		if(MataPista)
		{
			MataPistaF();
			return;
		}
		if(centro)centro.transform.RotateAroundLocal(Vector3.up, Time.deltaTime/5f);
		
		if (numerodapista + 1 >= Pistas.Length){
			
			Next.SetActiveRecursively(false);	
		}else{
			Next.SetActiveRecursively(true);
		}
		
		if (numerodapista < 1 ){
			Prev.SetActiveRecursively(false);
		}else{
			Prev.SetActiveRecursively(true);
		}

	}
	
	void next()
	{
		if (numerodapista + 1 < Pistas.Length) {
			
			numerodapista++;
			// The integer division happens first: track 4 gives 400/9 = 44, so the slider reads
			// 0.44.
			seletordepistas.Value = (numerodapista*100/9)/100.0f;
			
			 if(pistasDesbloqueadas[numerodapista] == true){
				Locked.SetActiveRecursively(false);
				Run.SetActiveRecursively(true);
			}else if(pistasDesbloqueadas[numerodapista] == false){
				Locked.SetActiveRecursively(true);
				Run.SetActiveRecursively(false);
			}
		}
		GeraPista= true;
	}
	
	void prev()
	{
		if (numerodapista > 0) {
			numerodapista--;
			seletordepistas.Value = (numerodapista*100/9)/100.0f;
		}
		GeraPista= true;
		
		if(pistasDesbloqueadas[numerodapista] == true){
			Locked.SetActiveRecursively(false);
			Run.SetActiveRecursively(true);
		}else if(pistasDesbloqueadas[numerodapista] == false){
			Locked.SetActiveRecursively(true);
			Run.SetActiveRecursively(false);
		}
	}
	
	void back (){
		Application.LoadLevel("Menu");	
	}
	
	void run()
	{
		LoadingScript.LoadNextLevel(MainScript.cenasGameplay[numerodapista + dificuldadeindexajust]);
	}
}
