/*
 * Spawns four cars on the start positions and then runs the pre-race countdown. Start fills each
 * slot from the carros prefabs. The player's slot takes the car and parts stored in
 * MainScript.Equipamentos. Every other slot takes a random car that no earlier slot used, with
 * random parts. Each spawned car then gets the night-light flag, layer 11, the shared waypoints,
 * and its OficialTimer stored in OficialT. Update counts down with a beep for each whole step and
 * sends StartEngine to every car when it reaches zero.
 */
using UnityEngine;

public class Instanciador : MonoBehaviour {
	public GameObject[] carros;
	public GameObject[] posicoes;
	public GameObject[] ingamecars;
	public GameObject[] Waypoints;
	public GameObject PlayerWay;
	public AudioSource Beep;
	public OficialTimer[] OficialT;
	public int playercar;
	public int playerposition;
	public bool auto=false;
	public HUDController HUD;
	public FolowCar Cam;
	public bool Started=false;
	public float countdown=4.8F;
	public int passby;
	public bool intro;
	public bool noite;

	/// <summary>
	/// Holds the car prefab index chosen for each slot so far; -1 marks an unfilled slot, which no
	/// prefab index can match.
	/// </summary>
	int[] prev = new int[]{-1,-1,-1,-1};

	/// <summary>
	/// Returns the highest index whose flag is true, or 0 when none is; index 0 itself is never
	/// tested. Example: {true,true,false} gives 1, so Random.Range(0, 1+1) picks part 0 or 1.
	/// </summary>
	int getLastIndex(bool[] v){
		for(int i=v.Length-1; i>0;i--){
			if(v[i]) return i;
		}
		return 0;
	}

	void Start () {
		for(int i = 0; i<4; i++) {
			if (i==playercar && !intro) {
				//player
				Car car = carros [MainScript.Equipamentos[0]].GetComponent<Car> ();
				// The part indices are written onto the prefab's Car before Instantiate, so the
				// spawned copy carries them.
				car.Chassi = MainScript.Equipamentos [1];
				car.roda = MainScript.Equipamentos [2];
				car.pneuF = MainScript.Equipamentos [3];
				car.pneuR = MainScript.Equipamentos [4];
				car.suspF = MainScript.Equipamentos [5];
				car.suspR = MainScript.Equipamentos [6];
				car.nitro = MainScript.Equipamentos [7];
				car.motor = MainScript.Equipamentos [8];
				ingamecars[i] = (GameObject) Instantiate(car.gameObject,posicoes[i].transform.position-Vector3.up*2,posicoes[i].transform.rotation);
				prev[i] = MainScript.Equipamentos[0];
				} else {
				//ia
				int r = MainScript.Equipamentos[0];
				// Redraws until the index differs from the prev entry of every earlier slot.
				while(true) {
					r = Random.Range(0,carros.Length);
					int ri = 0;
					for(; ri < i; ri++) {
						if(prev[ri] == r) {
							break;
						}
					}

					if(ri == i) {
						break;
					}
				}
				prev[i] = r;
				Car car = carros [r].GetComponent<Car> ();
				car.Chassi = Random.Range(0,getLastIndex(MainScript.Chassi)+1);
				car.suspF = Random.Range(0,getLastIndex(MainScript.SuspF)+1);
				car.suspR = Random.Range(0,getLastIndex(MainScript.SuspR)+1);
				car.motor = Random.Range(0,getLastIndex(MainScript.Motor)+1);
				car.pneuF = Random.Range(0,getLastIndex(MainScript.PneuF)+1);
				car.pneuR = Random.Range(0,getLastIndex(MainScript.PneuR)+1);
				car.roda = Random.Range(0,getLastIndex(MainScript.Roda)+1);
				ingamecars[i] = (GameObject) Instantiate(car.gameObject,posicoes[i].transform.position - Vector3.up*2,posicoes[i].transform.rotation);
			}
			Car carrocreated = (Car) ingamecars[i].GetComponent("Car");
			carrocreated.lighton=noite;
			UIPanelManager.SetLayerRecursively(ingamecars[i],11);
			IACar iacar =(IACar) ingamecars[i].GetComponent("IACar");
			OficialT[i] =(OficialTimer) ingamecars[i].GetComponent("OficialTimer");
			// Copies only up to the length of the IACar's own array, so Waypoints here must be at
			// least that long.
			for(int u = 0; u<iacar.Waypoints.Length; u++)
			{
				iacar.Waypoints[u] = Waypoints[u];
			}
			if(i==playercar)
			{
				ingamecars[i].name += "player";
				iacar.PlayerWay = PlayerWay;
				carrocreated.player=!intro;
				Cam.target=ingamecars[i];
				HUD.Playercar=carrocreated;
				HUD.PlayerStatus=OficialT[i];
			}
		}
	}

	void Update () {
		if(!Started)
		{
			if (countdown > 0)
			{
				// Dividing by 6 slows the countdown: starting from 4.8, it needs about 28.8
				// seconds of summed Time.deltaTime to reach zero.
				countdown-=Time.deltaTime/6;
				// passby holds the next whole number to beep on, and each match moves it down by
				// one. The final step, which rounds to 0, beeps at doubled pitch.
				if(Mathf.RoundToInt(countdown)==passby)
				{
					passby=Mathf.RoundToInt(countdown)-1;
					if(Mathf.RoundToInt(countdown)==0)
					{
						Beep.pitch=2F;
					}
					if(!Beep.isPlaying)Beep.Play();
				}
			}
			else
			{
				for(int i = 0; i<ingamecars.Length; i++)
				{
					if(ingamecars[i]!=null) ingamecars[i].SendMessage("StartEngine");
				}
				// Setting Started keeps this branch from running again, so StartEngine is sent
				// only once.
				Started=true;
			}
		}
	}
}
