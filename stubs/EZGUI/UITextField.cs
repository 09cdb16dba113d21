// Stand-in for the EZ GUI plugin's UITextField.
using UnityEngine;

public class UITextField : MonoBehaviour
{
	public string Text = "";
}
