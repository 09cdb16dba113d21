/*
 * Keeps a visible wheel mesh, Malha, lined up with its WheelCollider and leaves skid marks,
 * working only on every fifth frame. A downward ray from the collider centre finds the ground. The
 * mesh sits one radius plus tirepressure above the hit point, or at full suspension drop when
 * nothing is hit. It is also shifted sideways by offset, to the left or right depending on
 * FlipWeel. Rotation adds the accumulated spin and the steer angle to the collider's rotation.
 * Sideways slip above MainScript.skidthreshold adds a mark through Skidmarks.
 */
using UnityEngine;

public class Alinhamentoderoda : MonoBehaviour {

	public WheelCollider CorrespondingCollider;
	public bool FlipWeel=false;
	private float RotationValue;
	public GameObject Malha;
	public Rigidbody car;
	public Car carScript;
	float skipframe;
	public Skidmarks sm;
	float tirepressure = 0.5f;
	float offset = 0.5f;
	/// <summary>
	/// Holds the value AddSkidMark returned last time and is passed back on the next call; it is
	/// set to -1 whenever a frame has too little slip.
	/// </summary>
	int lastS = -1;
	
	void Start ()
	{
		// The mesh takes this object's scale times 4.3, with x negated when FlipWeel is set so the
		// mesh is mirrored.
		if(FlipWeel)Malha.transform.localScale = new Vector3(-transform.localScale.x,transform.localScale.y,transform.localScale.z)*4.3f;
		else Malha.transform.localScale = new Vector3(transform.localScale.x,transform.localScale.y,transform.localScale.z)*4.3f;
		sm = (Skidmarks)FindObjectOfType(typeof(Skidmarks));
	}
	
	void Update ()
	{
		skipframe++;
		if(skipframe<5)return;
		skipframe=0;
		
		if(Malha==null)return;
		
		RaycastHit hit;
		Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint( CorrespondingCollider.center );
		
		// The ray is long enough to reach the ground at full suspension travel, e.g. 0.2 + 0.4 +
		// 0.5 = 1.1 units for that suspension and radius.
		if (Physics.Raycast(ColliderCenterPoint,-CorrespondingCollider.transform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius + tirepressure))
		{

			if(FlipWeel)
			{
				Malha.transform.position = hit.point + (CorrespondingCollider.transform.up * (CorrespondingCollider.radius+tirepressure))-(transform.right*offset);
			}
			else
			{
				Malha.transform.position = hit.point + (CorrespondingCollider.transform.up * (CorrespondingCollider.radius+tirepressure))+(transform.right*offset);
			}
			
		}
		else
		{

			if(FlipWeel)
			{
				Malha.transform.position = ColliderCenterPoint - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance)-(transform.right*offset);
			}
			else
			{
				Malha.transform.position = ColliderCenterPoint - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance)+(transform.right*offset);
			}

		}

		Malha.transform.rotation = CorrespondingCollider.transform.rotation*Quaternion.Euler(RotationValue,CorrespondingCollider.steerAngle,0);
		// rpm times 6 gives degrees per second, since one turn is 360 degrees and a minute is 60
		// seconds; five frames' time passed since the last turn, as four were skipped.
		RotationValue+=CorrespondingCollider.rpm*6*Time.deltaTime*5;

		
		//skidmarks
		WheelHit CorrespondingGroundHit;

		CorrespondingCollider.GetGroundHit(out CorrespondingGroundHit);
		if(sm != null && 
		   Mathf.Abs(CorrespondingGroundHit.sidewaysSlip) > MainScript.skidthreshold)
		{
			// Only the slip beyond the threshold is passed on, so slip 0.7 against a threshold of
			// 0.5 gives 0.2.
			lastS = sm.AddSkidMark(CorrespondingGroundHit.point,CorrespondingGroundHit.normal,
			                       Mathf.Abs(CorrespondingGroundHit.sidewaysSlip)-MainScript.skidthreshold,lastS);
		}
		else
		{
			lastS = -1;
		}
	}

}
