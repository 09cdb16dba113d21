using UnityEngine;

public class FadeLogo : MonoBehaviour {

	public float duration = 0.0005f;
	public Color colorStart;
	private float lerp;
	public TempoLogo TempoLogo;

	// Use this for initialization
	void Start () {

		 // The logo starts fully transparent.
		 colorStart = renderer.material.color;
		colorStart.a = 0;


		renderer.material.color = colorStart;
	}
	
	// Update is called once per frame
	void Update () {
		if (TempoLogo.tempoLogo >= 5.0f) {
		// Alpha eases toward 1. Dividing by timeScale keeps the fade speed the same whatever the
		// time scale; at time scale 0 (paused) the fade holds.
		lerp = Mathf.Lerp (lerp, 1, Time.timeScale > 0f ? Time.deltaTime/ Time.timeScale : 0f);

		colorStart.a = lerp;
				renderer.material.color = colorStart;
		}

	}
}
