using UnityEngine;

public class TimeDestroy : MonoBehaviour {
	public float TimeToDestroy;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		TimeToDestroy-=Time.deltaTime;
		// Strictly below zero, so a start value of 0 is removed on the first frame with any
		// elapsed time.
		if(TimeToDestroy<0){
			Destroy(gameObject);
		}
	}
}
