/*
 * Marks a point by its world position, shown as a radius-10 sphere gizmo; when selected, a
 * FlythoughController under the same parent draws its gizmos.
 */
using UnityEngine;

public class FlythoughWaypoint : MonoBehaviour {
	
	
	public FlythoughWaypoint() {
	}

	public Vector3 CurrentPosition
	{
		get{ return this.transform.position;}
	}
	
	void OnDrawGizmos()
	{
			Gizmos.DrawSphere(transform.position,10f);
	}
	
	void OnDrawGizmosSelected()
	{
		try
		{
		FlythoughController fc = transform.parent.GetComponentInChildren(typeof(FlythoughController)) as FlythoughController;
		fc.DrawGizmoStuff();
		}
		catch{}
	}
	

}
