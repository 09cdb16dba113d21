/*
 * Ranks the cars and ends the race. Start shares Instanciador's OficialT array, loads the level's
 * ideal lap data through PlayerPrefsX, and records the player's slot. FixedUpdate marks cars that
 * reached maxvoltas as finished, sorts them with OficialTimer.CompareTo, and writes 1-based
 * positions. It calls sair once more than half the cars have finished.
 */
using System;
using UnityEngine;

public class PositionControl : MonoBehaviour
{
	private Instanciador inst;

	public OficialTimer[] CarrosT;
	public static int[] IdealLap;
	public static int[] IdealLapAcell;
	public static float[] IdealSectorTimes;
	public int maxvoltas = 5;

	// Use this for initialization
	void Start ()
	{
		inst = (Instanciador)gameObject.GetComponent ("Instanciador");
		// This is the same array object as inst.OficialT, so sorting here reorders Instanciador's
		// array too.
		CarrosT = inst.OficialT;

		TrackEd track = (TrackEd)FindObjectOfType (typeof(TrackEd));
		if (track) {
						// Keys are the level name plus a suffix; the int arrays are read with the
						// track's pistavec length, and the time array with 20 entries.
						int[] R = PlayerPrefsX.GetIntArray (Application.loadedLevelName + "lap", 0, track.pistavec.Length);
						IdealLap = R;
						int[] Ra = PlayerPrefsX.GetIntArray (Application.loadedLevelName + "acel", 0, track.pistavec.Length);
						IdealLapAcell = Ra;
						float[] Rt = PlayerPrefsX.GetFloatArray (Application.loadedLevelName + "time", 0F, 20);
						IdealSectorTimes = Rt;
				} else {
						// Falls back to TrackEdPlayer when the scene has no TrackEd.
						TrackEdPlayer trackp = (TrackEdPlayer)FindObjectOfType (typeof(TrackEdPlayer));
						int[] R = PlayerPrefsX.GetIntArray (Application.loadedLevelName + "lap", 0, trackp.pistavec.Length);
						IdealLap = R;
						int[] Ra = PlayerPrefsX.GetIntArray (Application.loadedLevelName + "acel", 0, trackp.pistavec.Length);
						IdealLapAcell = Ra;
						float[] Rt = PlayerPrefsX.GetFloatArray (Application.loadedLevelName + "time", 0F, 20);
						IdealSectorTimes = Rt;
				}

		MainScript.ultimoindexplayer = inst.playercar;
	}
	
	void FixedUpdate ()
	{
		// Skips ranking while time is slowed or stopped.
		if (Time.timeScale < 1)
						return;

		for (int i = 0; i < CarrosT.Length; i++) {
			if (CarrosT [i].Laps >= maxvoltas) {
				CarrosT [i].finish = true;
			}
		}

		Array.Sort (CarrosT);
		for (int i = 0; i < CarrosT.Length; i++) {
			CarrosT [i].position = i + 1;
		}

		int finished = 0;
		for (int i = 0; i < CarrosT.Length; i++) {
			if (CarrosT [i].finish) {
				finished++;
			}
		}

		// With integer division, 4 cars give 4/2 = 2, so the third finisher triggers sair.
		if (finished > CarrosT.Length / 2) {
			sair ();
		}
	}

	public void sair ()
	{
		for (int i = 0; i < CarrosT.Length; i++) {
			if (!CarrosT [i].finish) {
				CarrosT [i].finish = true;
				if(i!=0)
				{
					// Each unfinished car gets a TotalTime built from the car just ahead of it in
					// sorted order: 10 per lap behind plus 0.1 per waypoint behind, less one lap
					// when that car has run all maxvoltas laps. Example: ahead at 100 with 5 of 5
					// laps and 50 waypoints, this car at 4 laps and 40 waypoints gives dU 0, dW
					// 10, so 101.
					int dU = CarrosT[i-1].Laps - CarrosT[i].Laps;
					if(CarrosT[i-1].Laps==maxvoltas)
					{
						dU--;
					}
					int dW = CarrosT[i-1].WaysPassed - CarrosT[i].WaysPassed;
					CarrosT[i].TotalTime = CarrosT[i-1].TotalTime + (dW * 0.1F) + (dU*10);
				}
			}
		}

		PlayerPrefsX.SetIntArray (Application.loadedLevelName + "lap", IdealLap);
		PlayerPrefsX.SetIntArray (Application.loadedLevelName + "acel", IdealLapAcell);
		PlayerPrefsX.SetFloatArray (Application.loadedLevelName + "time", IdealSectorTimes);
		// MainScript.ultimosresultados must hold at least CarrosT.Length entries.
		Array.Copy (CarrosT, MainScript.ultimosresultados, CarrosT.Length);
	}
}
