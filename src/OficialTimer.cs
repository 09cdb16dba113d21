/*
 * Tracks race time and progress for one car. Each frame it copies distance and waypoint counts
 * from the IACar on the same object, and it counts a lap whenever IACar raises lapcomplete. Time
 * only accumulates once a lap has been counted. CompareTo supplies the race order that
 * PositionControl sorts by.
 */
using UnityEngine;
using System.Collections;using System;

public class OficialTimer : MonoBehaviour, IComparable{
	public float TotalTime=0;
	public float LapTime=0;
	public float BestLapTime=0;
	public float distancia=0;
	public int Laps=0;
	public int WaysPassed=0;
	public int WaysPassedLap=0;
	float temporeferencia=0;
	public bool finish = false;
	public int position;
	public IACar IADATA;

	void Start () {
		IADATA = (IACar) gameObject.GetComponent("IACar");
	}

	void Update () {
		// Without an IACar on the object, the timer removes itself.
		if(IADATA==null)
		{
			Destroy(this);
			return;
		}
		if(!IADATA.car.Active)return;

		if(finish)
		{
			if(!IADATA.finish)
			{
				IADATA.finish=finish;
			}
			return;
		}
		distancia=IADATA.distancia;
		WaysPassed=IADATA.Wayspassed;
		WaysPassedLap=IADATA.WayspassedLap;
		if(Laps>0)
		{
			// temporeferencia stays 0 until Laps passes 0, so the first lapcomplete starts the
			// clock rather than ending a timed lap.
			temporeferencia=Time.deltaTime/6;
		}
		if(IADATA.lapcomplete){
			IADATA.lapcomplete=false;
			Laps++;
			if(Laps>0){
				if(LapTime<BestLapTime || BestLapTime==0)
				{
					BestLapTime=LapTime;
				}
			}
			LapTime=0;
		}

		if(!finish)
		{
			TotalTime+=temporeferencia;
			LapTime+=temporeferencia;
		}else{
			IADATA.niveldaia=4;
		}
	}

	/// <summary>
	/// A negative result puts this timer ahead in an ascending sort. A finished timer beats an
	/// unfinished one, and two finished timers are ordered by lower TotalTime. Unfinished timers
	/// are ordered by more laps, then more waypoints, then greater distancia.
	/// </summary>
	public int CompareTo (object obj){
		if (obj==null)return 1;

		OficialTimer otherTimer= (OficialTimer)obj;
		if(finish)
		{
				return otherTimer.finish ? TotalTime.CompareTo(otherTimer.TotalTime) : -1;
		}else{
			
			if (otherTimer.Laps > Laps) return 1;
			if (otherTimer.WaysPassed > WaysPassed) return 1;
			if (otherTimer.Laps == Laps && otherTimer.WaysPassed == WaysPassed && otherTimer.distancia < distancia) return -1;
			else if(otherTimer.Laps == Laps && otherTimer.WaysPassed == WaysPassed && otherTimer.distancia == distancia) return 0;
		}
		return -1;
	}
}
