using UnityEngine;

/// <summary>
/// Chase camera whose distance, height and rotation damping come from the CamerasConfig entry
/// selected by cameran.
/// </summary>
public class SmoothFollow : MonoBehaviour {

	// The target we are following
	public Transform target;
	public int cameran=2;
	
	public float heightDamping = 2.0f;
	
	public Vector3 [] CamerasConfig;
	
	private Vector3 posicao;
	private Quaternion rotacao;
	
	public bool cameralock;
	
	void Start(){
		posicao = transform.position;
		rotacao = transform.rotation;
	}
	
	void SetCar(GameObject Car){
		
	target = Car.transform;
		
		
	}
	// Late update is called after Update each frame
	void LateUpdate () {
		
		
		// Early out if we don't have a target
		if (!target)
			return;
		
		// An out-of-range camera index freezes the camera rather than throwing.
		if(cameran>CamerasConfig.Length-1||cameran<0){
			return;
		}
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		// x is distance behind, y is height above the target, z is the rotation damping speed.
		float wantedHeight = target.position.y + CamerasConfig[cameran].y;
	
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
	
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, CamerasConfig[cameran].z * Time.deltaTime);
	
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight,heightDamping * Time.deltaTime);
	
		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
	
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		
		
		
		if(cameran>0){
			// Any index above 0 follows the car; index 0 returns to the position and rotation
			// captured in Start.
			camera.fieldOfView = 60;
			
			
			transform.position = target.position;
			transform.position -= currentRotation * Vector3.forward * CamerasConfig[cameran].x;
	
			// Set the height of the camera
			transform.position = new Vector3(transform.position.x,currentHeight, transform.position.z);
	
			// Always look at the target
			transform.LookAt (target);
		}else{
			transform.position = posicao;
			transform.rotation = rotacao;
			if(cameralock){
			transform.LookAt (target);
			}
		}
		
		
	}
}
