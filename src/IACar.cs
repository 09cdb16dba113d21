/*
 * Drives one car toward waypoints on each physics step. AI cars steer toward the current waypoint
 * and set throttle from the turn toward a waypoint farther ahead; the player car takes steering
 * and throttle from a clickmove object when wayfolow is set. On reaching its waypoint, the car
 * advances every Waypoints entry to its successor, picks the next target index, and records sector
 * times and index choices in the static PositionControl arrays. A stuck or far-off car is lifted
 * back over its waypoint by the recover sequence.
 */
using UnityEngine;

public class IACar : MonoBehaviour
{
	public float LowSpeed = 5.0f;

	public GameObject[] Waypoints;

	public GameObject Wayatual;

	//direção extra do player, para apontamento de pistas
	public GameObject PlayerWay;
	public float tolerancia;
	public float toleranciar;
	private float toleranciademanobra = 3.0f;
	public float totaltolerancia;
	private float Toleranciatotal = 1.0f;

	//Qual atalho da pista este carro percorre para ajudar no multiplayer
	public int CurrentIATrack;

	// dificuldade aumenta de acordo com as voltas e tentativa e erro.
	public float Dificult;

	/// <summary>
	/// Default fill value for the stored acel array when a TrackEd is present; it is clamped to at
	/// least 10 on each waypoint change.
	/// </summary>
	public float razaodefrenagem = 200;

	public float distancia;
	public float angle;

	public Car car;

	public int Wayspassed;
	public int WayspassedLap;
	public bool lapcomplete;
	public bool finish;
	public int[] IdealLap;
	public float IdealLapTime;

	// tempos ideais por setor, sendo o total n/7. (/10)
	public float[] IdealSectorTimes;
	/// <summary>
	/// Sector slot being timed; it advances each time Currentsector fills and resets to 0 at the
	/// lap marker.
	/// </summary>
	public int indexsector;//indice do setor

	public int acumulaway;//calcula os indices do setor

	public int[] Currentsector;//salva os waypoints do setor temporario
	public int[] CurrentsectorAcell;// salva a aceleração que fez aquele setor

	public float CurrentsectorTime;//tempo do setor temporario

	public bool recover;// aciona a recuperação
	public bool recoverstart;//logica ,triplica a velocidade do bot
	private float distanciadetroca = 100.0f; // distancia do waypoint para o carro ser trocado
	/// <summary>
	/// Reset on each waypoint change to the distance to the new waypoint plus 80; going more than
	/// 20 beyond that triggers Reslot.
	/// </summary>
	public float distanciaderespaw = 500.0f; // distancia desativar
	public float recoverydelay;

	public float temporec;

	private clickmove clm;
	private bool umavez = true;

	/// <summary>
	/// Counts recorded sector improvements, and while it is below 2 the AI picks random targets.
	/// Start sets it to 4 when a stored lap exists for the scene.
	/// </summary>
	public int niveldaia = 0;

	public void Reslot ()
	{// aperta no reslot (global)

		// Only arms recover; the lift starts once FixedUpdate has counted 3 seconds of
		// recoverydelay or once recoverstart is set, as ReslotBtn does.
		if (temporec < Time.timeSinceLevelLoad + 10.0f) {
			recover = true;
			temporec = Time.timeSinceLevelLoad;
		}
	}
	public void ReslotBtn ()
	{// aperta no reslot (local)

		if (temporec < Time.timeSinceLevelLoad + 10.0f) {

			recover = true;
			recoverstart = true;
			temporec = Time.timeSinceLevelLoad;
		}
	}
	//-----------------------------------------------
	void Start ()
	{
		// The player car gets a reach radius of 120 instead of 100, and PlayerWay is moved onto it
		// with its clickmove cached.
		car = (Car)GetComponent ("Car");
		if (car.player) {
			distanciadetroca = 120.0f;
			PlayerWay.transform.position = transform.position;
			clm = (clickmove)PlayerWay.GetComponent ("clickmove");
		}
		Wayatual = Waypoints [Random.Range (0, Waypoints.Length)];
		
		if (car.player) {
			HUDController hud = (HUDController)FindObjectOfType (typeof(HUDController));
			if (hud) {
				hud.carro = this;
			}
		}
		TrackEd pista = (TrackEd)FindObjectOfType (typeof(TrackEd));
		if (PlayerPrefs.HasKey(Application.loadedLevelName+"lap")){
			niveldaia=4;
		}

		// All three branches load the stored lap and acel arrays sized to the track's pistavec,
		// plus 20 sector times. Only with TrackEd are the defaults CurrentIATrack and
		// razaodefrenagem, and only there are the times kept on this car instead of in
		// PositionControl.
		if (pista) {
			
			int[] idLap = PlayerPrefsX.GetIntArray (Application.loadedLevelName + "lap", CurrentIATrack, pista.pistavec.Length);
			PositionControl.IdealLap = idLap;
			int[] idLapAcell = PlayerPrefsX.GetIntArray (Application.loadedLevelName + "acel", (int)razaodefrenagem, pista.pistavec.Length);
			PositionControl.IdealLapAcell = idLapAcell;
			float[] vecTimes = PlayerPrefsX.GetFloatArray (Application.loadedLevelName + "time", 0.0f, 20);
			IdealSectorTimes = vecTimes;
		} else if(FindObjectOfType(typeof(TrackEdPlayer))){  
			TrackEdPlayer pistaPlayer = (TrackEdPlayer)FindObjectOfType (typeof(TrackEdPlayer));
			int[] idLap = PlayerPrefsX.GetIntArray (Application.loadedLevelName + "lap", 0, pistaPlayer.pistavec.Length);
			PositionControl.IdealLap = idLap;
			int[] idLapAcell = PlayerPrefsX.GetIntArray (Application.loadedLevelName + "acel", 0, pistaPlayer.pistavec.Length);
			PositionControl.IdealLapAcell = idLapAcell;
			float[] vecTimes = PlayerPrefsX.GetFloatArray (Application.loadedLevelName + "time", 0.0f, 20);
			PositionControl.IdealSectorTimes = vecTimes;
		} else {
			TrackEditor pistaEditor = (TrackEditor)FindObjectOfType (typeof(TrackEditor));
			int[] idLap = PlayerPrefsX.GetIntArray (Application.loadedLevelName + "lap", 0, pistaEditor.pistavec.Length);
			PositionControl.IdealLap = idLap;
			int[] idLapAcell = PlayerPrefsX.GetIntArray (Application.loadedLevelName + "acel", 0, pistaEditor.pistavec.Length);
			PositionControl.IdealLapAcell = idLapAcell;
			float[] vecTimes = PlayerPrefsX.GetFloatArray (Application.loadedLevelName + "time", 0.0f, 20);
			PositionControl.IdealSectorTimes = vecTimes;
		}
	}
	void FixedUpdate ()//COMO É A IA DOS OUTROS CARROS
	{
		if (!car.Active)
			return;
		// Pause sets the scale to zero, so no driving, timing or recovery happens while paused.
		if (Time.timeScale < 1.0f)
			return;// só roda na corrida
		car.inputsterring = 0;
		if (!car.player) {
			// fixedDeltaTime divided by timeScale gives real seconds per step, e.g. 0.02 at scale
			// 2 adds 0.01; the 0.0001 avoids dividing by zero.
			CurrentsectorTime += Time.fixedDeltaTime / (Time.timeScale + 0.0001f);
		}
		#region Multiplayer localizado e ajeitado por garantia.
		if (finish && car.player) {
			car.player = false;
		}
		#endregion
		float fator = Time.fixedDeltaTime / (Time.timeScale + 0.0001f);
		Vector3 Forward = transform.TransformDirection (Vector3.forward);
		float speed = rigidbody.velocity.magnitude;
		Vector3 PlayerPos = Wayatual.transform.position - transform.position;
		Vector3 dir = transform.TransformDirection (Vector3.right);
		// angle is measured from the car's right axis: 90 means dead ahead or behind, and under 90
		// the waypoint lies to the right.
		angle = Vector3.Angle (PlayerPos, dir);
		distancia = Vector3.Distance (Wayatual.transform.position, transform.position);
		
		//controle de tolerancia, quando o carro está meio preso
		
		if (speed < LowSpeed) {
			// Below LowSpeed both counters grow by fator × fixedDeltaTime × 5. At scale 1 with a
			// 0.02 step that is 0.002 per step, so totaltolerancia passes Toleranciatotal of 1
			// after about 500 steps, roughly 10 seconds.
			tolerancia += fator * Time.fixedDeltaTime * 5.0f;
			totaltolerancia += fator * Time.fixedDeltaTime * 5.0f;
		}else{
			totaltolerancia=0.0f;
			tolerancia=0f;
		}
		if (car.player && Input.GetButtonDown("Recover")){
			Reslot();
			recoverstart=true;
		}
		if ((totaltolerancia > Toleranciatotal && !recover) || (distancia > distanciaderespaw + 20.0f)) {
				Reslot();
				totaltolerancia=0.0f;
		}
		if (recover && Time.timeScale > 0.0f) {
			recoverydelay += Time.fixedDeltaTime / (Time.timeScale + 0.0001f);
			if (recoverydelay > 3.0f)
				recoverstart = true;
			// While lifting, the body is made kinematic and drive is disengaged. Each step the car
			// closes a fixedDeltaTime share of the gap to a point 10 units above the waypoint
			// while turning to the waypoint's rotation.
			if (recoverstart) {
				totaltolerancia = 0.0f;
				tolerancia = 0.0f;
				if (!rigidbody.isKinematic) {
					rigidbody.velocity = Vector3.zero;
					rigidbody.isKinematic = true;
				}
				car.engatado = false;
				transform.position = Vector3.Lerp (transform.position, Wayatual.transform.position + Vector3.up * 10, Time.fixedDeltaTime);
				transform.rotation =  Quaternion.Lerp(transform.rotation,Wayatual.transform.rotation,Time.fixedDeltaTime*10f);
				
			}
			
		}
		// Within 10 units of that point recovery ends: drive and physics come back, the recovery
		// flags and delay reset, and PlayerWay is moved onto the car.
		if (Vector3.Distance (transform.position, Wayatual.transform.position + Vector3.up * 10) < 10 && recover) {
			car.engatado = true;
			recover = false;
			recoverydelay = 0.0f;
			recoverstart = false;
			rigidbody.isKinematic = false;
			if (PlayerWay)
				PlayerWay.transform.position = transform.position;
		}

		// When the waypoint lies behind, within 45 degrees of straight back, the car reverses and
		// steers to turn around.
		if (!car.player && Vector3.Angle (PlayerPos, Forward) > 135.0f) {// corrige a manobra contraria
			car.inputacell2 = -1.0f;
			car.inputsterring = (angle - 90.0f) / 100.0f;
			return;
		}


		// Waypoint reached: each Waypoints entry is replaced by its nextWay.Proximo, so the whole
		// array moves one step along the track.
		if (distancia < distanciadetroca && !recover) {//selecão de nova rota.
			// pega o proximo way
			for(int g = 0; g < Waypoints.Length; g++){
				nextWay proximo=(nextWay)Waypoints[g].GetComponent("nextWay");
				Waypoints[g]=proximo.Proximo;
				if(proximo.finish&&umavez){//detector de volta
					umavez=false;
					lapcomplete=true;
					WayspassedLap=0;
					//store ideal time
					if(CurrentsectorTime>0.0f){
						if(IdealSectorTimes[indexsector]>CurrentsectorTime||IdealSectorTimes[indexsector]==0.0f){
							
							bool hasnew = (PositionControl.IdealSectorTimes[indexsector] > IdealSectorTimes[indexsector]);
							if(hasnew) { // só grava se tiver novo recorde. (CPU)
								PositionControl.IdealSectorTimes[indexsector]=IdealSectorTimes[indexsector];
							}
							for(int h=0;h<Currentsector.Length;h++){
								IdealLap[h*indexsector]=Currentsector[h];
								if(hasnew) { // só grava se tiver novo recorde. (CPU)
									PositionControl.IdealLap[h*indexsector]=Currentsector[h];
									PositionControl.IdealLapAcell[h*indexsector]=CurrentsectorAcell[h];
								}
							}
							niveldaia ++;
						}	
					}
					CurrentsectorTime=0.0f;
					acumulaway=0;
					indexsector=0;
				}
			}
			if(WayspassedLap>2)
				umavez=true;
			//store ideal time
			Currentsector[acumulaway]=CurrentIATrack;
			// Each reached waypoint logs the chosen index. When Currentsector is full the sector
			// closes, and if its time beats the stored one, or none is stored, the time is saved
			// and the logged choices are copied into the ideal lap arrays.
			acumulaway++;
			if(acumulaway>Currentsector.Length-1){
				if(CurrentsectorTime>0.0f){
					if(IdealSectorTimes[indexsector]>CurrentsectorTime||IdealSectorTimes[indexsector]==0.0f){
						if(IdealSectorTimes[indexsector]!=0.0f)
							niveldaia++;

						PositionControl.IdealSectorTimes[indexsector]=IdealSectorTimes[indexsector]=CurrentsectorTime;
						bool hasnew = (PositionControl.IdealSectorTimes[indexsector] > IdealSectorTimes[indexsector]);
						if(hasnew) { // só grava se tiver novo recorde. (CPU)
							PositionControl.IdealSectorTimes[indexsector]=IdealSectorTimes[indexsector];
						}
						for(int g=0;g<Currentsector.Length;g++){
							IdealLap[g*indexsector]=Currentsector[g];
							if(hasnew) { // só grava se tiver novo recorde. (CPU)
								PositionControl.IdealLap[g*indexsector]=Currentsector[g];
								PositionControl.IdealLapAcell[g*indexsector]=CurrentsectorAcell[g];
							}
						}
					}
				}
				CurrentsectorTime=0.0f;
				acumulaway=0;
				indexsector++;
			}
			
			if(!car.player){
				// The AI follows IdealLap by the number of waypoints passed this lap. With a 5 in
				// 100 chance, or while niveldaia is below 2, it picks a random index instead; the
				// player car always targets index 2.
				CurrentIATrack=IdealLap[WayspassedLap];
				if(Random.Range(0,100)<5||niveldaia<2)
				{
					CurrentIATrack=Random.Range(0,Waypoints.Length);
				}
			}else{
				CurrentIATrack=2;
			}
			Wayspassed++;
			WayspassedLap++;
			Wayatual=Waypoints[CurrentIATrack];
			
			
			distanciaderespaw = Vector3.Distance (Wayatual.transform.position, transform.position) + 80;
			
			
			
			if (razaodefrenagem < 10)
				razaodefrenagem = 10;
			
		}
		
		GameObject myvalue = Wayatual;
		
		// Look-ahead grows with speed, one extra Proximo hop per 30 units of car.velocity; e.g.
		// velocity 95 hops three times.
		for (int i = 0; i < (int)car.velocity/30; i++) {	// pega o segundo waypoint para mirar e traçar curvas
			nextWay n = (nextWay)myvalue.GetComponent ("nextWay");
			myvalue = n.Proximo;
		}
		
		//calcular acelerador, freio, direção
		if (!car.player) {
	
			float a = Quaternion.Angle (transform.rotation, myvalue.transform.rotation);
			// Throttle drops with the turn toward the look-ahead waypoint times speed: 40 degrees
			// at speed 50 gives 3 - 2000/4000 = 2.5, which is then capped at MainScript.IALevel
			// and floored at 0.
			float acell = 3.0f - a * rigidbody.velocity.magnitude / 4000f;
			if (acell > MainScript.IALevel)
				acell = MainScript.IALevel;
			if (acell < 0.0f)
				acell = 0.0f;			
			car.inputacell2 = acell;			
			// Steering is centred on angle 90, so angle 60 gives 0.6.
			car.inputsterring = -(angle - 90.0f) / 50.0f;
			
			if (angle < 1.0f)
				car.inputsterring = 0.0f;
			
			if (car.velocity < 10)
				return;

		}
		
		// zeeinput takes priority and also forwards a pending recovery. Otherwise Relativitycar
		// copies turn and throttle, or a click steers toward PlayerWay with a throttle of
		// distance/100 capped at 1, so 250 units gives 1. With none of these, throttle is zero.
		if (car.player&&car.wayfolow) //caso esteja com a opção de pontos de referencia da pista
		{
			if(clm.zeeinput){
			car.inputsterring=clm.turn;
			car.inputacell2=clm.acell;
			if(clm.recovery){
				clm.recovery=false;
				ReslotBtn();
			}
			return ;
			}
			if(clm.Relativitycar){
				
				
				car.inputsterring=clm.turn;
				car.inputacell2=clm.acell;
				
			}else if(clm.click){
				Vector3 clickPos = PlayerWay.transform.position - transform.position;
				Vector3 clickDir = transform.TransformDirection (Vector3.right);
				float clickAngle = Vector3.Angle (clickPos, clickDir);
				
				float accelerator = Vector3.Distance (PlayerWay.transform.position, transform.position) / 100;
				car.inputacell2 = accelerator;//corrige acelerações absurdas 


				if (car.inputacell2 > 1.0f)
					car.inputacell2 = 1.0f;
				if (car.inputacell2 < -1.0f)
					car.inputacell2 = -1.0f;
				car.inputsterring = -(clickAngle - 90) / 60;
			}else{
				car.inputacell2=-0.0f;
			}
		}
	}
}
