using UnityEngine;

public class NetworkRecords : MonoBehaviour
{
	public static string bestLap;
	public static string idCustomTrack;
	
	// The restarted race is the same track, so only the last race's best lap is dropped.
	public void RestartServTrack()
	{
		bestLap = null;
	}
}
