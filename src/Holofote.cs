/*
 * Start disables the component, so Update runs only if something enables it again. When Update
 * runs, it casts a ray of up to 500 units from the car that FolowCar follows toward the camera.
 * The parent of any hit object not on layer 9 is moved to layer 4, and when the ray hits nothing,
 * every object tagged holofote goes back to layer 0.
 */
using UnityEngine;

public class Holofote : MonoBehaviour {

	// testa otimização 03/12
	FolowCar fc;
	GameObject carro;
	
	Collider col;
	Renderer[] rend;
	Camera cam;
	
	bool b;
	GameObject[] holofotes;
	// Use this for initialization
	void Start () {
		enabled = false;
		fc = (FolowCar)FindObjectOfType (typeof(FolowCar));
		col = GetComponentInChildren<Collider> ();
		cam = fc.gameObject.camera;
		// Clears only bit 4, so objects moved to layer 4 stop being drawn by this camera.
		cam.cullingMask = ~(1 << 4);
		b = false;
		holofotes = GameObject.FindGameObjectsWithTag("holofote");
		if(holofotes.Length == 0){
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(fc.target == null) return;
		
		carro = fc.target;
		
		Vector3 direction = cam.transform.position - carro.transform.position;
		Ray ray = new Ray(carro.transform.position, direction.normalized);
		RaycastHit hit;
		hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 500.0f)) {
			if(hit.transform.gameObject.layer!=9){
				if(hit.transform.parent)
					UIPanelManager.SetLayerRecursively(hit.transform.parent.gameObject, 4);
			}
		}else{
			foreach(GameObject hlt in holofotes){
				UIPanelManager.SetLayerRecursively(hlt,0);
			}
		}
		
		
	}
}
