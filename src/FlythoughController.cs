using UnityEngine;

// Sits on the parent of the FlythoughWaypoint objects; the path runs through them in child order.
public class FlythoughController : MonoBehaviour
{
	public void DrawGizmoStuff()
	{
		FlythoughWaypoint[] pontos = GetComponentsInChildren<FlythoughWaypoint>();
		for (int i = 1; i < pontos.Length; i++)
		{
			Gizmos.DrawLine(pontos[i - 1].CurrentPosition, pontos[i].CurrentPosition);
		}
	}
}
