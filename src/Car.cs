/*
 * Drives one car, player or AI, with Unity wheel physics. Start turns equipment indices into
 * settings: mass from the chassis, spring and damper from the suspension, torque factor from the
 * engine, and friction curves from the tyres. Player indices come from MainScript.Equipamentos,
 * while AI cars take those values with small random changes. Each FixedUpdate reads inputacell2
 * and inputsterring, which are set elsewhere. From them it applies brakes, optional ABS, engine
 * torque from curve osr, speed-based drag and downforce, and steering. SetWeel then writes the
 * friction and suspension chosen in Start onto each wheel that touches the ground. Torque and
 * steering are applied only while Active and engatado are both true; StartEngine sets both and
 * ShutdownEngine clears Active.
 */
using UnityEngine;

public class Car : MonoBehaviour {

	public WheelCollider w1,w2,w3,w4;
	private float spin1,spin2,spin3,spin4;
	public Animation volantinho;
	public float velocity,Aerofolio;
	public float RPM=10;

	public bool player;//se o controle eh do player
	public bool progressiveweel;//volante progressivel
	public float ffmotor=1;//motor frontal
	public float rrmotor=1;//motor traseiro
	float rrmotororig=1;
	public float progressivecurve;//curva do volante progressivel
	public float motorinertia=1;//inercia 
	public bool ABS;//volta do abs
	public float inputsterring;//entrada do sterring
	public AnimationCurve osr;
	public AudioSource peel;
	public AudioListener mic;
	public float ABSCoeficient=10;//coeficiente do abs
	public bool engatado=true;//simulacao de troca de marcha 1 e 0
	public bool ABSLight;//luz indicando o abs
	public bool assitenciawheel;//assistencia de estabilidade de curva
	
	public Vector3 CenterofGravity = new Vector3(0,-3,-3);//centro de inercia do carro default=-3 para olhar no editor
	public bool wayfolow;//ir para o proximo checkpoin baseado na rota
	public float frontbreak=300;//freio frontal
	public float rearbreak=300;//freio traseiro
	public float motorTone=90;//parametro do som do motor
	public int Chassi,roda,pneuF,pneuR,suspF,suspR,motor,nitro;//personalizacao
	public int position;//posicao na corrida

	/// <summary>
	/// These front and rear tyre and spring values are only defaults: Start overwrites them from
	/// the tyre and suspension tables, which SetWeel then applies.
	/// </summary>
	float extremumSlipf = 0.1f;
	float extremumValuef = 2000;
	float asymptoteSlipf = 800;
	float asymptoteValuef = 10;
	float stiffnessf = 1;

	float extremumSlipr = 0.1f;
	float extremumValuer = 1000;
	float asymptoteSlipr = 10;
	float asymptoteValuer = 10;
	float stiffnessr = 1;

	/// <summary>
	/// The suspension switches have no case 0, so index 0 keeps these spring 1000, damper 1000,
	/// target -0.5 defaults.
	/// </summary>
	float springf = 1000;
	float damperf = 1000;
	float targetpositionf = -0.5f;


	float springr = 1000;
	float damperr = 1000;
	float targetpositionr = -0.5f;
	
	float Nitrotime=0;//tempo de Nitro
	float time=0;

	float sterring;
	float temporev;
	float rpmdarodaR;
	public float tempdrag;
	public bool Active = false;
	public OficialTimer times;
	public bool lighton=false;
	public GameObject frontlight,backlight;
	float coutmalha;
	
	GameObject spotf1,spotf2,spotr1,spotr2,t1,t2,t3,t4;

	public GameObject antena;
	public float inputacell2;
	bool onetime;

	void Start()
	{

		ControleAudio ca = ControleAudio.getInstance ();
		if (ca) {
			ca.addSoundFx (gameObject.GetComponent<AudioSource>());
			ca.addSoundFx(peel);
		} else {
			// With no audio controller in the scene the engine is muted, and FixedUpdate keeps it
			// at 0, because nothing would set its volume.
			audio.volume = 0;
		}

		int currentLevel = MainScript.getIndex(Application.loadedLevelName);
	
		if(lighton)
		{
			// Each Find returns the first matching object of this car; renaming it lets the second
			// Find return the other light of the same name.
			spotf1 = transform.Find("luzes/luz dianteira").gameObject;
			spotf1.name="luz dianteira f1";
			
			spotf2 = transform.Find("luzes/luz dianteira").gameObject;
			spotf2.name="luz dianteira f2";
			
			spotr1 = transform.Find("luzes/luz traseira").gameObject;
			spotr1.name="luz traseira r1";
			
			spotr2 = transform.Find("luzes/luz traseira").gameObject;
			spotr2.name="luz traseira r2";

			t1 = (GameObject)Instantiate(frontlight,spotf1.transform.position,spotf1.transform.rotation);
			t2 = (GameObject)Instantiate(frontlight,spotf2.transform.position,spotf2.transform.rotation);
			t3 = (GameObject)Instantiate(backlight,spotr1.transform.position,spotr1.transform.rotation);
			t4 = (GameObject)Instantiate(backlight,spotr2.transform.position,spotr2.transform.rotation);
			
			t1.transform.parent = transform;
			t2.transform.parent = transform;
			t3.transform.parent = transform;
			t4.transform.parent = transform;
		}

		// Slots 1 to 8 of MainScript.Equipamentos hold chassis, wheel, front tyre, rear tyre,
		// front and rear suspension, nitro and engine, in that order.
		if(player)
		{
			//player equipamentos
			rigidbody.drag=0.05f;
			Chassi = MainScript.Equipamentos[1];
			roda = MainScript.Equipamentos[2];
			pneuF = MainScript.Equipamentos[3];
			pneuR = MainScript.Equipamentos[4];
			suspF = MainScript.Equipamentos[5];
			suspR = MainScript.Equipamentos[6];
			nitro = MainScript.Equipamentos[7];
			motor = MainScript.Equipamentos[8];
		}
		else
		{
			//ia equipamentos
			rigidbody.drag=0.07f;
			// Random.Range with int arguments never returns the upper bound, so Range(a, a+1)
			// always gives a. Only the front tyre varies, giving a or a+1, and the rear copies it.
			// The AI rear suspension is taken from slot 5, the front suspension slot.
			Chassi = Random.Range(MainScript.Equipamentos[1],MainScript.Equipamentos[1]+1);
			suspF = Random.Range(MainScript.Equipamentos[5],MainScript.Equipamentos[5]+1);
			suspR = Random.Range(MainScript.Equipamentos[5],MainScript.Equipamentos[5]+1);
			motor = Random.Range(MainScript.Equipamentos[8],MainScript.Equipamentos[8]+1);
			pneuF = Random.Range(MainScript.Equipamentos[3],MainScript.Equipamentos[3]+2);
			pneuR = pneuF;
			roda = Random.Range(0,4);
		}

		// Values above 5 are capped so they land on the last case. A negative index matches no
		// case and leaves the defaults or the inspector value in place.
		if(Chassi>5)Chassi=5;
		if(suspF>5)suspF=5;
		if(suspR>5)suspR=5;
		if(motor>5)motor=5;
		if(pneuF>5)pneuF=5;
		if(pneuR>5)pneuR=5;
		if(roda>5)roda=5;

		// A higher chassis index means a lighter car, 10 kg less per step from 320 down to 260,
		// except 20 kg between index 0 and 1.
		switch(Chassi)
		{
		case 0://stock
			rigidbody.mass=320;
			break;
		case 1://coccore
			rigidbody.mass=300;
			break;
		case 2://geflux 
			rigidbody.mass=290;
			break;
		case 3://avio
			rigidbody.mass=280;
			break;
		case 4://hemaelip
			rigidbody.mass=270;
			break;
		case 5://azres
			rigidbody.mass=260;
			break;
		}

		//altura Suspensao frontal
		switch(suspF)
		{
		case 1:
			springf = 1000;
			damperf = 700;
			targetpositionf=-0.45f;
			break;
		case 2:
			springf = 1000;
			damperf = 800;
			targetpositionf=-0.46f;
			break;
		case 3:
			springf = 1000;
			damperf = 900;
			targetpositionf=-0.48f;
			break;
		case 4:
			springf = 1000;
			damperf = 1000;
			targetpositionf=-0.5f;
			break;
		case 5:
			springf = 1500;
			damperf = 1200;
			targetpositionf=0;
			break;
		}

		//altura Suspensao Traseira
		switch(suspR)
		{
		case 1:
			springr = 1000;
			damperr = 700;
			targetpositionr=0.3f;
			break;
		case 2:
			springr = 1000;
			damperr = 800;
			targetpositionr=0.2f;
			break;
		case 3:
			springr = 1000;
			damperr = 900;
			targetpositionr=0.1f;
			break;
		case 4:
			springr = 1000;
			damperr = 1000;
			targetpositionr=0;
			break;
		case 5:
			springr = 1500;
			damperr = 1200;
			targetpositionr=0;
			break;
		}

		rigidbody.angularDrag=0.5f;
		//velocidade do motor
		switch(motor)
		{
		case 0: //padrao
			rrmotor = 80;
			break;
		case 1://mc7 
			rrmotor = 85;
			break;
		case 2://x9 
		
			rrmotor = 100;
			break;
		case 3://mc2 1.8 NA
			rrmotor = 110;
			break;
		case 4://z19
			rrmotor = 120;
			break;
		case 5://dvc5 2.5TT
			rrmotor = 150;
			break;
		}
		
		rrmotororig=rrmotor;
		//pneus frio e duro
		switch(pneuF)
		{
		case 0://pneu macarrao
			extremumSlipf = 1;
			extremumValuef = 400;
			asymptoteSlipf = 200;
			// For the same front tyre the player gets lower extremumValue and asymptoteSlip than
			// an AI car; the rear tyre table makes no such difference.
			if(player)
			{
				extremumValuef = 220;
				asymptoteSlipf = 100;
			}
			asymptoteValuef = 5;
			stiffnessf = 2;
			break;
		case 1://4D
			extremumSlipf = 1;
			extremumValuef = 500;
			asymptoteSlipf = 200;
			if(player)
			{
				extremumValuef = 250;
				asymptoteSlipf = 100;
			}
			asymptoteValuef = 3;
			stiffnessf = 2;
			break;
		case 2://S42 new era
			extremumSlipf = 1;
			extremumValuef = 600;
			asymptoteSlipf = 200;
			if(player)
			{
				extremumValuef = 300;
				asymptoteSlipf = 100;
			}
			asymptoteValuef = 3;
			stiffnessf = 2;
			break;
		case 3://art-99 pl
			extremumSlipf = 1;
			extremumValuef = 600;
			asymptoteSlipf = 300;
			if(player)
			{
				extremumValuef = 350;
				asymptoteSlipf = 100;
			}
			asymptoteValuef = 3;
			stiffnessf = 2;
			break;
		case 4://quantum
			extremumSlipf = 1;
			extremumValuef = 800;
			asymptoteSlipf = 300;
			if(player)
			{
				extremumValuef = 400;
				asymptoteSlipf = 120;
			}
			asymptoteValuef = 3;
			stiffnessf = 2;
			break;
		case 5://magna-trac
			extremumSlipf = 1;
			extremumValuef = 800;
			asymptoteSlipf = 400;
			if(player)
			{
				extremumValuef = 400;
				asymptoteSlipf = 150;
			}
			asymptoteValuef = 3;
			stiffnessf = 2;
			break;
		}

		switch(pneuR)
		{
		case 0://pneu macarrao
			extremumSlipr = 1;
			extremumValuer = 400;
			asymptoteSlipr = 200;
			asymptoteValuer = 5;
			stiffnessr = 2;
			break;
		case 1://4D
			extremumSlipr = 1;
			extremumValuer = 500;
			asymptoteSlipr = 200;
			asymptoteValuer = 3;
			stiffnessr = 2;
			break;
		case 2://S42 new era
			extremumSlipr = 1;
			extremumValuer = 600;
			asymptoteSlipr = 200;
			asymptoteValuer = 3;
			stiffnessr = 2;
			break;
		case 3://art-99 pl
			extremumSlipr = 1;
			extremumValuer = 600;
			asymptoteSlipr = 300;
			asymptoteValuer = 3;
			stiffnessr = 2;
			break;
		case 4://quantum
			extremumSlipr = 1;
			extremumValuer = 800;
			asymptoteSlipr = 300;
			asymptoteValuer = 3;
			stiffnessr = 2;
			break;
		case 5://quantum
			extremumSlipr = 1;
			extremumValuer = 800;
			asymptoteSlipr = 400;
			asymptoteValuer = 3;
			stiffnessr = 2;
			break;
		}

		// Applied once here from the inspector value; the default (0,-3,-3) puts the centre of
		// mass low and toward the rear.
		rigidbody.centerOfMass = CenterofGravity;
		times = gameObject.GetComponent<OficialTimer>();
		// Keeps the drag chosen above, because FixedUpdate replaces rigidbody.drag every step.
		tempdrag=rigidbody.drag;
	}

	void FixedUpdate()
	{

		//antena e luz
		if(player)
		{
							
			// In the level named Editor the car is always in gear, so the blinking below never
			// runs there.
			if(Application.loadedLevelName == "Editor")engatado = true;//acelerar
			
			else if(!engatado)
			{
				onetime=true;
				// While out of gear the car's meshes and antenna show during the first second of
				// every two and hide during the second.
				if(Time.time%2<1)
				{
		
					antena.renderer.enabled = true;
					MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
					foreach (MeshRenderer mesh in meshes) {
						mesh.enabled = true;
						if(lighton)
						{
							t1.active = true;
							t2.active = true;
							t3.active = true;
							t4.active = true;
						}
					}
				}
				else
				{
					antena.renderer.enabled = false;
					MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
					foreach (MeshRenderer mesh in meshes) {
						mesh.enabled = false;
						if(lighton)
						{
							t1.active = false;
							t2.active = false;
							t3.active = false;
							t4.active = false;
						}
					}
				}
			}
			else if(onetime)
			{
				onetime=false;
				antena.renderer.enabled = true;
				MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
				foreach (MeshRenderer mesh in meshes) {
					mesh.enabled = true;
					if(lighton)
					{
						t1.active = true;
						t2.active = true;
						t3.active = true;
						t4.active = true;
					}
				}
			}


		}
		// The race position is copied from OficialTimer only when MainScript.handcap is positive.
		if(times && MainScript.handcap>0)
		{
			position = times.position;
		}

		ABSLight=false;
		// Steering range starts at 30 degrees and shrinks with yaw rate: at 0.5 rad/s it becomes
		// 30 - 15 = 15, and at -0.5 it grows to 45.
		float maxsteer=30;
		velocity = rigidbody.velocity.magnitude;
		float acell = inputacell2;
		sterring=inputsterring;
		// Brake torque is cleared every step, so a brake from the last step does not carry over.
		// Zero throttle then adds a light drag brake of 10.
		w1.brakeTorque = 0;
		w2.brakeTorque = 0;
		w3.brakeTorque = 0;
		w4.brakeTorque = 0;

		if(acell==0)
		{
			w1.brakeTorque = 10;
			w2.brakeTorque = 10;
			w3.brakeTorque = 10;
			w4.brakeTorque = 10;
		}
		// Braking input is negative, so it is negated into the positive torque the wheels take.
		// With ABS a wheel is braked only while its rpm is above ABSCoeficient; a slower wheel
		// gets no brake torque this step.
		if(acell<0)
		{
			if(ABS)
			{
				if(w1.rpm>ABSCoeficient)
				{
					ABSLight=true;
					w1.brakeTorque = -frontbreak*acell;
				}

				if(w2.rpm>ABSCoeficient)
				{
					ABSLight=true;
					w2.brakeTorque = -frontbreak*acell;
				}

				if(w3.rpm>ABSCoeficient)
				{
					ABSLight=true;
					w3.brakeTorque = -rearbreak*acell;
				}

				if(w4.rpm>ABSCoeficient)
				{
					ABSLight=true;
					w4.brakeTorque = -rearbreak*acell;
				}
			}
			else 
			{
				w1.brakeTorque = -frontbreak*acell;
				w2.brakeTorque = -frontbreak*acell;
				w3.brakeTorque = -rearbreak*acell;
				w4.brakeTorque = -rearbreak*acell;
			}
		}

		if(audio && !audio.isPlaying)audio.Play();


		//rpm RRMAX
		rpmdarodaR = Mathf.Max(w3.rpm,w4.rpm);
		if(rpmdarodaR>500)rpmdarodaR=500;
		if(audio)
		{
			audio.pitch = rpmdarodaR/motorTone/5;
			audio.volume = ControleAudio.caudio ? Mathf.Min(rpmdarodaR/100,MainScript.volumefx) : 0;

		}
		// osr is read from 0 to 5 at rpm 0 to 500. Multiplying by acell makes a negative, braking
		// input also give negative drive torque.
		float torks = osr.Evaluate(rpmdarodaR/100)*acell;
		
		
		// Drag grows with speed: at 50 m/s it is 50/500 + 0.01 = 0.11.
		rigidbody.drag = ((velocity/500)+0.01f);
		if(Active && engatado)
		{

			// Downforce points straight down in world space and grows with speed times Aerofolio.
			rigidbody.AddForce(new Vector3(0,-velocity,0)*Aerofolio);//aerofolio

			w3.motorTorque = torks*rrmotor;
			w4.motorTorque = torks*rrmotor;
			w1.motorTorque = torks*ffmotor;
			w2.motorTorque = torks*ffmotor;
			maxsteer += rigidbody.angularVelocity.y*-30;
			w1.steerAngle = maxsteer*sterring;
			w2.steerAngle = maxsteer*sterring;
		}
		else
		{
			w3.motorTorque = 0;
			w4.motorTorque = 0;
			w1.motorTorque = 0;
			w2.motorTorque = 0;
			w1.steerAngle = 0;
			w2.steerAngle = 0;
			w1.brakeTorque = 100;
			w2.brakeTorque = 100;
			w3.brakeTorque = 100;
			w4.brakeTorque = 100;
		}


		float grip1 = 0;
		float grip2 = 0;
		float grip3 = 0;
		float grip4 = 0;

		SetWeel(w3,ref grip1,false);
		SetWeel(w4,ref grip2,false);
		
		// The grip values are passed by reference, but SetWeel never sets them and they are not read
		// afterwards.
		SetWeel(w1,ref grip4,true);
		SetWeel(w2,ref grip3,true);
	}

	/// <summary>
	/// Changes only a wheel touching the ground, and f chooses the front or rear tables. Forward
	/// friction always gets one fixed curve, while sideways friction and the suspension spring come
	/// from the values Start chose. A wheel in the air mutes peel, and a grounded wheel sets its
	/// pitch back to 1.
	/// </summary>
	void SetWeel(WheelCollider w, ref float FX, bool f)
	{

		WheelHit hit;
		WheelFrictionCurve fricionCurve;
		fricionCurve = new WheelFrictionCurve();
		
		if(w.GetGroundHit(out hit))
		{
			JointSpring spring;
			spring = new JointSpring();
			fricionCurve.extremumSlip = 1;
			fricionCurve.extremumValue = 1000;
			fricionCurve.asymptoteSlip = 800;
			fricionCurve.asymptoteValue = 100;
			fricionCurve.stiffness = 1;
			w.forwardFriction = fricionCurve;
			
			if(f)
			{
				fricionCurve.extremumSlip = extremumSlipf;
				fricionCurve.extremumValue = extremumValuef;
				fricionCurve.asymptoteSlip = asymptoteSlipf;
				fricionCurve.asymptoteValue = asymptoteValuef;
				fricionCurve.stiffness = stiffnessf;

				spring.damper = damperf;
				spring.targetPosition = targetpositionf;
				
				spring.spring = springf;

			}
			else{
				spring.damper = damperr;
				spring.targetPosition = targetpositionr;
				
				spring.spring = springr;
				fricionCurve.extremumSlip = extremumSlipr;
				fricionCurve.extremumValue = extremumValuer;
				fricionCurve.asymptoteSlip = asymptoteSlipr;
				fricionCurve.asymptoteValue = asymptoteValuer;
				fricionCurve.stiffness = stiffnessr;
			}

			w.sidewaysFriction = fricionCurve;
			w.suspensionSpring = spring;

			peel.pitch=1;//não usa mais o peel
		}
		else{
			peel.volume=0;
			peel.pitch=0;
		}




	}

	/// <summary>
	/// Sets engatado too, so starting the engine also clears the out-of-gear blinking;
	/// ShutdownEngine leaves engatado as it is.
	/// </summary>
	public void StartEngine(){
		Active = true;
		engatado = true;
	}
	public void ShutdownEngine(){
		Active = false;
	}
}
