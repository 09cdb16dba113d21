/*
 * Drives one race car, player or AI, with Unity wheel physics and keeps the data used for race
 * order. Start sets the car's levels for Chassi, pneuR and motored, from saved equipment for the
 * player or from difficulty-scaled random rolls for AI. It then maps them to mass, engine divisor
 * and sideways stiffness, builds the wheel models and spawns a shadow. FixedUpdate pushes the car
 * forward through the third and fourth wheel colliders. Update places the shadow, runs the race
 * clocks, spins the wheel models and sets engine and skid sound. CompareTo orders cars for
 * standings.
 */
using System;
using UnityEngine;

public class acelera : MonoBehaviour, IComparable
{
	public WheelCollider[] ColiderRodas;

	public float motore;

	public float motordiv = 2f;

	public bool player;

	public Vector3 centrodemassa;

	public float playeracell;

	public float downforce = 1f;

	public float iaerrorfix = 9f;

	public GameObject[] Rodas;

	public AudioSource motor;

	public AudioSource peel;

	public GameObject Waypoint;

	private Quaternion oldrotation;

	public bool onlinemode;

	public float reduzir;

	public float tempoparado;

	public int waypassed;

	public int voltas;

	public float tempototal;

	public float tempoatual;

	public float tempobest;

	public float adapt;

	public bool troca;

	public int posicao;

	public bool active;

	public bool finished;

	public float Handcap;

	public float distancia;

	public int Wayspassed;

	public int Wayspassedlap;

	public bool Lapcomplete;

	public float velocity;

	public int Chassi;

	public int roda;

	public int pneuF;

	public int pneuR;

	public int suspF;

	public int suspR;

	public int motored;

	public int nitro;

	public int carenagem;

	public float MagnetForce;

	public GameObject sombra;

	private GameObject sombrafilho;

	public Vector3 AjustedaSombra;

	public bool sombradef1;

	public bool sombraindy;

	public bool demo;

	public AudioListener audiol;

	public int slot;

	private float stiffnessr = 1f;

	private int count = 10;

	private float tempdrag;

	private int numero_magico_aceleracao = 1000;

	public bool energized = true;

	private Vector3 lastPos;

	private bool StartEngine()
	{
		active = true;
		return active;
	}

	private void Start()
	{
		iaerrorfix = 9f;
		// Saves the rigidbody's drag so FixedUpdate can restore it whenever a driving wheel
		// touches the ground.
		tempdrag = rigidbody.drag;
		if (player)
		{
			// carenagem values 19, 18, and 17 or 16 force fixed levels 6, 7 and 8; any other value
			// reads equipment slots 1, 4 and 8.
			if (carenagem == 19)
			{
				Chassi = 6;
				pneuR = 6;
				motored = 6;
			}
			else if (carenagem == 18)
			{
				Chassi = 7;
				pneuR = 7;
				motored = 7;
			}
			else if (carenagem == 17 || carenagem == 16)
			{
				Chassi = 8;
				pneuR = 8;
				motored = 8;
			}
			else
			{
				Chassi = MainScript.Equipamentos[1];
				pneuR = MainScript.Equipamentos[4];
				motored = MainScript.Equipamentos[8];
			}
		}
		else
		{
			// AI cars get less drag and more downforce as difficulty rises; for example,
			// dificuldade 2 takes 0.1 off drag and adds 4 to downforce. Integer Random.Range
			// excludes its upper bound, and each level is then capped at 6.
			tempdrag -= MainScript.dificuldade / 20f;
			downforce += MainScript.dificuldade * 2f;
			Chassi = UnityEngine.Random.Range(0, MainScript.Equipamentos[1] + MainScript.dificuldade);
			pneuR = UnityEngine.Random.Range(0, MainScript.Equipamentos[4] + MainScript.dificuldade + 1);
			motored = UnityEngine.Random.Range(0, MainScript.Equipamentos[8]);
			if (Chassi > 6)
			{
				Chassi = 6;
			}
			if (pneuR > 6)
			{
				pneuR = 6;
			}
			if (motored > 6)
			{
				motored = 6;
			}
		}
		if (demo)
		{
			pneuR = 3;
		}
		// A level outside 0 to 8 leaves the current mass, motordiv or stiffnessr unchanged.
		switch (Chassi)
		{
		case 0:
			rigidbody.mass = 21f;
			break;
		case 1:
			rigidbody.mass = 20f;
			break;
		case 2:
			rigidbody.mass = 19.5f;
			break;
		case 3:
			rigidbody.mass = 19f;
			break;
		case 4:
			rigidbody.mass = 18.5f;
			break;
		case 5:
			rigidbody.mass = 18.3f;
			break;
		case 6:
			rigidbody.mass = 7.5f;
			break;
		case 7:
			rigidbody.mass = 14.3f;
			break;
		case 8:
			rigidbody.mass = 18f;
			break;
		}
		// A smaller motordiv gives more drive force, because FixedUpdate divides motore by it.
		switch (motored)
		{
		case 0:
			motordiv = 5f;
			break;
		case 1:
			motordiv = 4.5f;
			break;
		case 2:
			motordiv = 4f;
			break;
		case 3:
			motordiv = 3.5f;
			break;
		case 4:
			motordiv = 3f;
			break;
		case 5:
			motordiv = 2.6f;
			break;
		case 6:
			motordiv = 1.3f;
			break;
		case 7:
			motordiv = 1.4f;
			break;
		case 8:
			motordiv = 2.4f;
			break;
		}
		switch (pneuR)
		{
		case 0:
			stiffnessr = 0.07f;
			break;
		case 1:
			stiffnessr = 0.12f;
			break;
		case 2:
			stiffnessr = 0.18f;
			break;
		case 3:
			stiffnessr = 0.25f;
			break;
		case 4:
			stiffnessr = 0.38f;
			break;
		case 5:
			stiffnessr = 0.4f;
			break;
		case 6:
			stiffnessr = 0.44f;
			break;
		case 7:
			stiffnessr = 0.54f;
			break;
		case 8:
			stiffnessr = 0.5f;
			break;
		}
		if (Waypoint)
		{
			rigidbody.centerOfMass = centrodemassa;
		}
		// Must run after stiffnessr is chosen, because CriarRodas copies it into every wheel
		// collider.
		CriarRodas(pneuR);
		UnityEngine.Object original;
		if (sombraindy)
		{
			original = (GameObject)Resources.Load("Sombra_Indy");
			print(original);
		}
		else if (sombradef1)
		{
			original = (GameObject)Resources.Load("Sombra_F1");
		}
		else
		{
			original = (GameObject)Resources.Load("Sombra");
		}
		// The shadow is a separate scene object, first placed 1.7 below the car and then kept on
		// the ground by Update.
		sombra = (GameObject)Instantiate(original, transform.position + new Vector3(0f, -1.7f, 0f), transform.rotation);
		sombrafilho = sombra.transform.GetChild(0).gameObject;
		sombrafilho.transform.localScale = AjustedaSombra;
		if (player)
		{
			audiol.enabled = true;
		}
		motor.volume = 0f;
		peel.volume = 0f;
	}

	private void Update()
	{
		if (sombra && sombrafilho)
		{
			RaycastHit hitInfo;
			if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, transform.position.z), -Vector3.up, out hitInfo))
			{
				if (onlinemode)
				{
					// Remote online cars push the shadow ahead along their forward axis by a
					// hundredth of their speed; for example, a speed of 200 moves it 2 units.
					sombra.transform.position = new Vector3(transform.position.x, hitInfo.point.y + 0.1f, transform.position.z) + transform.forward * (rigidbody.velocity.magnitude / 100f);
				}
				else
				{
					sombra.transform.position = new Vector3(transform.position.x, hitInfo.point.y + 0.1f, transform.position.z);
				}
				sombra.transform.up = hitInfo.normal;
				sombrafilho.transform.localRotation = Quaternion.Euler(sombrafilho.transform.localRotation.eulerAngles.x, transform.rotation.eulerAngles.y, sombrafilho.transform.localRotation.eulerAngles.z);
			}
			else
			{
				// With no ground below the car, the shadow is moved far away instead of being
				// disabled.
				sombra.transform.position = new Vector3(100000000f, 0f, 0f);
			}
		}
		// Volumes are reset every frame, so only the active, energized branch below makes sound.
		motor.volume = 0f;
		peel.volume = 0f;
		if (active)
		{
			if (!finished)
			{
				// The race clocks run at a sixth of real time; for example, 60 seconds adds 10.
				tempototal += Time.deltaTime / 6f;
				tempoatual += Time.deltaTime / 6f;
			}
			if (energized)
			{
				velocity = rigidbody.velocity.magnitude;
				float giro = Quaternion.Angle(oldrotation, transform.localRotation);
				if (velocity / 20f > 0.8f)
				{
					peel.pitch = velocity / 15f;
				}
				// The rotation since the last frame sets the skid volume: 15 degrees in one frame
				// gives half of volumefx.
				peel.volume = giro / 30f * MainScript.volumefx;
				oldrotation = transform.localRotation;
				if (Time.timeScale > 0f)
				{
					// Wheels on opposite sides spin in opposite local directions, turning as many
					// degrees per frame as the speed value.
					Rodas[0].transform.Rotate(Vector3.right, -velocity);
					Rodas[1].transform.Rotate(Vector3.right, velocity);
					Rodas[2].transform.Rotate(Vector3.right, -velocity);
					Rodas[3].transform.Rotate(Vector3.right, velocity);
				}
				// Engine pitch rises from 0.8 with motore. For example, motore 1000 gives pitch
				// 1.3 and volume 0.42 times volumefx for the player, or 0.8 times that for AI.
				motor.pitch = motore / 2000f + 0.8f;
				motor.volume = (motore / 2000f - 0.08f) * MainScript.volumefx * (player ? 1f : 0.8f);
			}
			else
			{
				tempoparado += Time.deltaTime * posicao;
				motor.volume = 0f;
				peel.volume = 0f;
				// While the car has no power, iaerrorfix shrinks by 0.05 per second until it is no
				// longer above 1.
				if (iaerrorfix > 1f)
				{
					iaerrorfix -= Time.deltaTime / 20f;
				}
			}
		}
		else
		{
			motor.volume = 0f;
			peel.volume = 0f;
		}
		if (Time.timeScale <= 0f && motor.isPlaying)
		{
			motor.Pause();
		}
		if (Time.timeScale > 0f && !motor.isPlaying)
		{
			motor.Play();
		}
		if (Time.timeScale <= 0f && peel.isPlaying)
		{
			peel.Pause();
		}
		if (Time.timeScale > 0f && !peel.isPlaying)
		{
			peel.Play();
		}
	}

	private void FixedUpdate()
	{
		// A finished car is switched to AI control, and its collider becomes a trigger so it no
		// longer blocks other cars.
		if (finished)
		{
			player = false;
			collider.isTrigger = true;
		}
		if (active && energized)
		{
			if (player)
			{
				motore = playeracell;
			}
			else
			{
				// AI throttle falls with speed. With reduzir 2, speed 45 and iaerrorfix 9, motore
				// is 1000 - 2*45/9 = 990, and it never goes below 100. A reduzir below -1 is
				// clamped to -1.
				float reducao = (reduzir < -1f) ? -1f : reduzir;
				motore = numero_magico_aceleracao - reducao * (rigidbody.velocity.magnitude / iaerrorfix);
				if (motore < 100f)
				{
					motore = 100f;
				}
			}
			if (downforce > 0f)
			{
				// Presses the car down along its own up axis in proportion to velocity, which
				// Update last wrote.
				rigidbody.AddRelativeForce(Vector3.up * (velocity / 100f) * downforce * -1f);
			}
			bool noChao = false;
			// Drag is near zero while airborne, and tempdrag returns as soon as either driving
			// wheel is grounded.
			rigidbody.drag = 0.01f;
			if (ColiderRodas[2].isGrounded)
			{
				rigidbody.drag = tempdrag;
				noChao = true;
				// Each grounded driving wheel adds motore/motordiv forward; for example, 1000/4
				// gives 250 per wheel. A reduzir of -1 or -2 replaces this with a fixed 300 or
				// 180, which applies to the player only at low difficulty.
				Vector3 relativeForce = Vector3.forward * motore / motordiv;
				if (player)
				{
					if (reduzir == -1f && MainScript.dificuldade < 2)
					{
						relativeForce = Vector3.forward * 300f;
					}
					if (reduzir == -2f && MainScript.dificuldade < 1)
					{
						relativeForce = Vector3.forward * 180f;
					}
				}
				else
				{
					if (reduzir == -1f)
					{
						relativeForce = Vector3.forward * 300f;
					}
					if (reduzir == -2f)
					{
						relativeForce = Vector3.forward * 180f;
					}
				}
				rigidbody.AddRelativeForce(relativeForce);
			}
			if (ColiderRodas[3].isGrounded)
			{
				rigidbody.drag = tempdrag;
				noChao = true;
				Vector3 relativeForce = Vector3.forward * motore / motordiv;
				if (player)
				{
					if (reduzir == -1f && MainScript.dificuldade < 2)
					{
						relativeForce = Vector3.forward * 300f;
					}
					if (reduzir == -2f && MainScript.dificuldade < 1)
					{
						relativeForce = Vector3.forward * 180f;
					}
				}
				else
				{
					if (reduzir == -1f)
					{
						relativeForce = Vector3.forward * 300f;
					}
					if (reduzir == -2f)
					{
						relativeForce = Vector3.forward * 180f;
					}
				}
				rigidbody.AddRelativeForce(relativeForce);
			}
			// After eleven physics steps in a row with neither driving wheel grounded, the car
			// loses power; nothing in this class sets energized back to true.
			if (!noChao)
			{
				count--;
				if (count < 0)
				{
					count = 10;
					energized = false;
				}
			}
			else
			{
				count = 10;
			}
		}
		if (energized)
		{
			lastPos = transform.position;
		}
	}

	private void SetWay(GameObject Waypointe)
	{
		Waypoint = Waypointe;
	}

	private void SetPlayer()
	{
		player = true;
	}

	private void SetChange()
	{
		troca = true;
	}

	private void OnNetworkInstantiate(NetworkMessageInfo msg)
	{
		rigidbody.isKinematic = false;
		if (networkView)
		{
			if (networkView.isMine)
			{
				player = true;
				gameObject.name += "player";
			}
			else
			{
				onlinemode = true;
			}
		}
	}

	public int CompareTo(object obj)
	{
		// The cast throws for a non-acelera argument, while a null argument returns 1.
		acelera outro = (acelera)obj;
		if (outro == null)
		{
			return 1;
		}
		// A finished car sorts ahead of an unfinished one, and finished cars sort among themselves
		// by ascending tempototal.
		if (finished)
		{
			return outro.finished ? tempototal.CompareTo(outro.tempototal) : -1;
		}
		else
		{
			// A return of 1 places this car after the other, as when the other has more laps.
			if (outro.voltas > voltas)
			{
				return 1;
			}
			if (outro.waypassed > waypassed)
			{
				return 1;
			}
			if (outro.voltas == voltas && outro.waypassed == waypassed)
			{
				return 0;
			}
		}
		return -1;
	}

	public void CriarRodas(int tipoDaRoda)
	{
		WheelFrictionCurve wheelFrictionCurve = default(WheelFrictionCurve);
		GameObject modeloRoda = null;
		// Only the player and remote online cars get a wheel model matching their tyre level, with
		// level 6 and above using roda7; other AI cars always use roda1.
		if (player || onlinemode)
		{
			switch (tipoDaRoda)
			{
			case 0:
				modeloRoda = (GameObject)Resources.Load("roda1");
				break;
			case 1:
				modeloRoda = (GameObject)Resources.Load("roda2");
				break;
			case 2:
				modeloRoda = (GameObject)Resources.Load("roda3");
				break;
			case 3:
				modeloRoda = (GameObject)Resources.Load("roda4");
				break;
			case 4:
				modeloRoda = (GameObject)Resources.Load("roda5");
				break;
			case 5:
				modeloRoda = (GameObject)Resources.Load("roda6");
				break;
			default:
				modeloRoda = (GameObject)Resources.Load("roda7");
				break;
			}
		}
		else
		{
			modeloRoda = (GameObject)Resources.Load("roda1");
		}
		// Rodas always has four slots, so at most four colliders fit, and Update indexes exactly
		// four models.
		Rodas = new GameObject[4];
		for (int i = 0; i < ColiderRodas.Length; i++)
		{
			Rodas[i] = (GameObject)Instantiate(modeloRoda, ColiderRodas[i].transform.position + ColiderRodas[i].transform.up * -0.2f, ColiderRodas[i].transform.rotation);
			Rodas[i].transform.parent = transform;
			// Keeps each collider's sideways curve shape and replaces only its stiffness with
			// stiffnessr.
			wheelFrictionCurve.extremumSlip = ColiderRodas[i].sidewaysFriction.extremumSlip;
			wheelFrictionCurve.extremumValue = ColiderRodas[i].sidewaysFriction.extremumValue;
			wheelFrictionCurve.asymptoteSlip = ColiderRodas[i].sidewaysFriction.asymptoteSlip;
			wheelFrictionCurve.asymptoteValue = ColiderRodas[i].sidewaysFriction.asymptoteValue;
			wheelFrictionCurve.stiffness = stiffnessr;
			ColiderRodas[i].sidewaysFriction = wheelFrictionCurve;
			ColiderRodas[i].sidewaysFriction = wheelFrictionCurve;
		}
	}
}
