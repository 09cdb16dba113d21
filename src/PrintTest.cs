using UnityEngine;

/// <summary>
/// Writes one fixed line to the console on start.
/// </summary>
public class PrintTest : MonoBehaviour {
    // Use this for initialization
	void Start () {
        print("Clicou");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
