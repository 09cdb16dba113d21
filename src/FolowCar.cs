/*
 * Moves this object ahead of the target car, toward the waypoint the car's IACar reports in
 * Wayatual. The distance eases toward the car's speed plus adiantofixo, is capped at 120, and is
 * scaled by aceleracaodacamera. The direction also eases toward the waypoint. If the object has a
 * child, that child's animation is played at start, and the child is destroyed 1.5 seconds before
 * its clip ends.
 */
using UnityEngine;

public class FolowCar : MonoBehaviour {
	
	public GameObject target;
	public float delay = 1;
	public float aceleracaodacamera = 1;
	public float adiantofixo;
	public GameObject cameratop;
	public Vector3 targetrot;
	Vector3 direction = Vector3.forward;
	float velocity;

	GameObject target2;
	Vector3 distancia;
	GameObject semaforo;
	WheelCollider[] c;
	Vector3 oldposition;
	IACar scriptIA2;
	
	void Start(){
		// Start sets this to 20, replacing any value set in the inspector.
		adiantofixo = 20;
		oldposition = transform.position;
		if(transform.childCount == 0)return;
		semaforo = transform.GetChild(0).gameObject;
		if(semaforo.animation && !semaforo.animation.isPlaying)
		{
			semaforo.animation.Play();
		}
	}


	bool b= true;
	void Update(){
		// On the frame the IACar is first found, target2 is still unset, so the method returns.
		// From the next frame scriptIA2 is set and this block is skipped.
		if(scriptIA2 == null)
		{
			if(target)
			{
				scriptIA2 = (IACar)target.GetComponent("IACar");
			}
			else
			return;
			
			if(target2)
			{
				target2 = scriptIA2.Wayatual;
			}
			else
			return;
		}

		{
			target2 = scriptIA2.Wayatual;
			// With the car at 30 and adiantofixo 20 the distance moves toward 50, and never past
			// 120.
			velocity = Mathf.Lerp(velocity,target.rigidbody.velocity.magnitude+adiantofixo,Time.deltaTime*aceleracaodacamera);
			if(velocity > 120)
			{
				velocity = 120;
				
			}
			direction = Vector3.Lerp(direction,(target2.transform.position - target.transform.position),Time.deltaTime*delay);
			
			// The direction is normalized here, so only its heading matters: with
			// aceleracaodacamera 1 and distance 50, the object sits 50 units from the car toward
			// the waypoint.
			transform.position = target.transform.position + direction.normalized*velocity*aceleracaodacamera;
		}
	}
	
	bool testa(WheelCollider c)
	{
		return c.isGrounded;
	}
	

	void LateUpdate(){
		if(semaforo && semaforo.animation && Time.timeSinceLevelLoad >= semaforo.animation.clip.length-1.5f)
		{
			Destroy(semaforo);
		}
	}

}
