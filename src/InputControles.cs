/*
 * Turns four input axes into one-shot presses: each method returns true only on the call where its
 * axis first reads non-zero, then false until the axis goes back to zero. The static flags keep
 * the last read state, so when a method is called from two places in one frame only the first call
 * sees the press.
 */
using UnityEngine;

public class InputControles
{
	//------- nitro
	private static bool nitroPress = false;
	private static bool nitroRead = false;
	//------- reconectar
	private static bool recPress = false;
	private static bool recRead = false;
	//------- pausar
	private static bool pausePress = false;
	private static bool pauseRead = false;
	//------- mudar camera
	private static bool camPress = false;
	private static bool camRead = false;

	// Nitro
	public static bool Nitro(){
		nitroPress = Input.GetAxis("Nitro") != 0;
		if(nitroPress && nitroRead) return false;
		nitroRead = nitroPress;
		return nitroPress;
	}

	// Recover
	public static bool Recover(){
		recPress = Input.GetAxis("Recover") != 0;
		if(recPress && recRead) return false;
		recRead = recPress;
		return recPress;
	}

	// Pausar
	public static bool Pause(){
		Debug.Log(pauseRead + " " + pausePress);
		pausePress = Input.GetAxis("Pause") != 0;
		if(pausePress && pauseRead) return false;
		pauseRead = pausePress;
		return pausePress;
	}

	public static bool CameraSwap()
	{
		camPress = Input.GetAxis("Camera") != 0;
		if(camPress && camRead) return false;
		camRead = camPress;
		return camPress;
	}
}
