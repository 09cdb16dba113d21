/*
 * Switches the scene into a test drive and back. StartTest spawns the carro prefab at this
 * object's pose as the player car, gives it this object's waypoints, hides both HUDs, shows Teste
 * and points the follow camera at the car. EndTest undoes those settings and destroys the car.
 */
using UnityEngine;

public class TestaTrack : MonoBehaviour {
	
	public GameObject carro;
	public GameObject hud1;
	public GameObject hud2;
	public GameObject[] Waypoints;
	public Camera cam1;
	public Camera cam2;
	public HUDController hudcontroller;
	public clickmove cm;
	public MonoBehaviour script;
	public FolowCar camscript;
	
	
	public GameObject Teste;
	private GameObject g;
	private Car c;
	
	private void StartTest () {
		g=(GameObject)Instantiate(carro,transform.position,transform.rotation);
		g.name=g.name+"player";
		c=g.GetComponent<Car>();
		IACar i=c.GetComponent<IACar>();
		// Copies as many entries as the car's own IACar.Waypoints holds, so this Waypoints array
		// needs at least that length.
		for(int j=0;j<i.Waypoints.Length;j++){
			i.Waypoints[j]=Waypoints[j];
		}
		i.PlayerWay=cm.gameObject;
		c.player=true;
		c.Active=true;
		script.enabled=false;
		hud1.SetActiveRecursively(false);
		hud2.SetActiveRecursively(false);
		Teste.SetActiveRecursively(true);
		// Only bit 8 is set, so cam1 draws just layer 8 during the test; EndTest's -1 sets every
		// bit to draw all layers again.
		cam1.cullingMask=1<<8;
		cam1.clearFlags=CameraClearFlags.Nothing;
		cam2.gameObject.SetActiveRecursively(true);
		camscript.target=g;
		cm.enabled=true;
		hudcontroller.Playercar=c;
		TrackEditor.lastTouchPos = Vector3.zero;
		TrackEditor.lastTouchWorldPos = Vector3.zero;
		TrackEditor.curTouchWorldPos = Vector3.zero;

	}
	
	private void EndTest(){
		c=null;
		cam2.gameObject.SetActiveRecursively(false);
		g.SetActiveRecursively(false);
		cam1.cullingMask=-1;
		script.enabled=true;
		hud1.SetActiveRecursively(true);
		hud2.SetActiveRecursively(true);
		Teste.SetActiveRecursively(false);
		cm.enabled=false;
		cam1.clearFlags=CameraClearFlags.SolidColor;
		Destroy(g);	
	}
}
