/*
 * Builds a track from a string of piece indices by chaining prefab pieces end to end, then
 * re-centres it so it turns about its middle. Because the class runs in edit mode, setting
 * geraPista while pistaTracado is non-empty rebuilds the track once in the editor as well as in
 * play; DestroiPista removes the built pieces.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MontaPista : MonoBehaviour{
	
	public string pistaTracado = string.Empty;
	
	public bool geraPista; 
	public ListaPecas pecas;
	
	public GameObject[] pecascolocadas;
	public GameObject Paidetodos;
	
	Vector3 posicaoinicial = new Vector3(0,0,0);
	Vector3 rotacaoinicial = new Vector3(0,0,0);
	
	public Quaternion rotatione;
	public Vector3 positione;
	public Vector3 angulo = Vector3.zero;
	public Transform largadapivo;
	Transform child;
	
	public Transform centro;

	public Vector3 startPos;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {		
		// geraPista is a one-shot trigger, cleared after the build so the track is not rebuilt
		// every frame.
		if ( pistaTracado != string.Empty && geraPista ) {			
			this.GeraPista();
			geraPista = false;
		}
	}
	
	private void GeraPista()
	{
		// Building from the origin with no rotation keeps piece positions and bounds unrotated;
		// the final placement is applied to centro afterwards.
		transform.parent=null;
		transform.position = Vector3.zero;
		transform.rotation=Quaternion.Euler(0,0,0);
		centro.rotation=Quaternion.Euler(0,0,0);
		if (Paidetodos)
			DestroyImmediate(Paidetodos);
		float maxX = transform.position.x;
		float minX = transform.position.x;
		float maxZ = transform.position.y;
		float minZ = transform.position.y;
		
		
		this.Paidetodos = new GameObject("Paidetodos");
		Paidetodos.layer=gameObject.layer;
		
		// Each entry indexes pecas; an entry whose prefab tests false is skipped, but its index i
		// is still used up.
		int[] temp = PlayerPrefsX.ConvertStringtoIntArray(this.pistaTracado);
			
		this.positione = transform.position;
		this.rotatione = this.transform.rotation;

		for ( int i = 0; i < temp.Length; i++ )
		{
			if(pecas[temp[i]]){ //teste se existe a prefab
				pecascolocadas[i] = (GameObject)Instantiate(pecas[temp[i]], this.positione, this.rotatione);
				pecascolocadas[i].name = pecascolocadas[i].name + i.ToString();
				// corrige o posicionamento da largada colocada para o meio do grid.
				if(temp[i]==10){
					this.child = pecascolocadas[i].transform.FindChild("joint2").transform;
					child.position = largadapivo.parent.position;
					child.transform.rotation=Quaternion.Euler (this.rotacaoinicial);
					// na largada pega a posicao atualizada da peça para posicionar a seguinte corretamente.
					this.positione = pecascolocadas[i].transform.FindChild("locator1").transform.position;					
				}
				
				// The bounds use each piece's root position only, not its full extent.
				if (pecascolocadas[i].transform.position.x > maxX)
					maxX = pecascolocadas[i].transform.position.x;
				if (pecascolocadas[i].transform.position.x < minX)
					minX = pecascolocadas[i].transform.position.x;
				if (pecascolocadas[i].transform.position.z > maxZ)
					maxZ = pecascolocadas[i].transform.position.z;
				if (pecascolocadas[i].transform.position.z < minZ)
					minZ = pecascolocadas[i].transform.position.z;
				
				// Placing the next piece at this piece's locator1 is what chains them.
				if(pecascolocadas[i].transform.Find("locator1") != null)
				{
					this.positione = pecascolocadas[i].transform.Find("locator1").transform.position;
					angulo = pecascolocadas[i].transform.Find("locator1").transform.rotation.eulerAngles;
					this.rotatione = Quaternion.Euler(angulo);
					
				}
						
				pecascolocadas[i].transform.parent = Paidetodos.transform;
			}
		}
		
		// For example, x from -10 to 30 and z from 0 to 20 puts centro at (10, 0, 10). Parenting
		// this object under centro, then moving and rotating centro, sets the track at startPos
		// turned 90 degrees about its own centre.
		centro.position = new Vector3((maxX+minX)/2,0,(maxZ+minZ)/2);
		Paidetodos.transform.parent = transform;
		
		centro.parent=null;
		
		transform.parent=centro;
		SetLayerRecursively(centro.gameObject,gameObject.layer);
		centro.position=startPos;
		centro.rotation=Quaternion.Euler(0,90,0);
		
	}
	
	public void DestroiPista()
	{
		if (this.Paidetodos)
			DestroyImmediate(this.Paidetodos);
	}
	
	private void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;     
		foreach (Transform child in obj.transform)
			SetLayerRecursively (child.gameObject, newLayer);
	}
}
