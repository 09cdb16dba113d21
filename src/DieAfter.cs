using UnityEngine;

/// <summary>
/// Destroys its GameObject once more than temp seconds have passed.
/// </summary>
public class DieAfter : MonoBehaviour 
{
	float count = 0;
	public float temp = 5;

	// Update is called once per frame
	void Update () 
	{		
		count +=Time.deltaTime;  
		
		if (count > temp) 
		{
			Destroy(gameObject);
		}
	}
}
