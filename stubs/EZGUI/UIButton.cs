// Stand-in for the EZ GUI plugin's UIButton.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public string Text = "";
}
