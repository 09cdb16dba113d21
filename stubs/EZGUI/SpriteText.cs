// Stand-in for the EZ GUI plugin's SpriteText.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text = "";
	public Color color;

	public void SetColor(Color c)
	{
		color = c;
	}
}
