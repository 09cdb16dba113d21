using UnityEngine;

public static class LoadingScript
{
	// The engine switches the scene at the end of the frame, so the caller keeps running until then.
	public static void LoadNextLevel(string cena)
	{
		Application.LoadLevel(cena);
	}
}
