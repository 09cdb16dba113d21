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
		// time scale.
		lerp = Mathf.Lerp (lerp, 1, Time.deltaTime/ Time.timeScale);

		colorStart.a = lerp;
				renderer.material.color = colorStart;
		}

	}
}
