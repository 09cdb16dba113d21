/*
 * On each physics step, tests every grounded child WheelCollider for sideways slip above
 * MainScript.skidthreshold while its forward slip stays at or below it. Nothing is tested when the
 * scene has no Skidmarks object.
 */
using UnityEngine;

public class Skidwheed : MonoBehaviour
{
	public WheelCollider[] rodas;

	public Skidmarks sm;


	// Use this for initialization
	void Start ()
	{
	
		sm = (Skidmarks) FindObjectOfType(typeof(Skidmarks));
		rodas = GetComponentsInChildren<WheelCollider> ();
		
	}
	
	void FixedUpdate ()
	{
		if (sm == null)
			return;

		foreach(WheelCollider roda in rodas)
		{
			WheelHit info =new WheelHit();
			if(roda.GetGroundHit(out info)==true)
			{
				if(Mathf.Abs(info.forwardSlip) <= MainScript.skidthreshold && Mathf.Abs(info.sidewaysSlip) > MainScript.skidthreshold)
				{
				}
			}
		}
	
	}
}
