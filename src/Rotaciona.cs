using UnityEngine;

public class Rotaciona : MonoBehaviour
{

	public Vector3 velocidade;

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void FixedUpdate ()
	{
		// Degrees per physics step, so speed follows the fixed timestep, not frame rate.
		transform.Rotate (velocidade); 
	}

}
