// Stand-in for the EZ GUI plugin's UISlider.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float Value;
}
