/*
 * While the field renders, copies its first child's SpriteText into it, clearing that text once on
 * the first keyboard input.
 */
using UnityEngine;

public class Teclado : MonoBehaviour {
	public UITextField t;
	private bool editou;
	private SpriteText st;
	public Teclado () {
	}
	private void Start () {
		st = t.transform.GetChild (0).GetComponent<SpriteText> ();
	}
	private void Update () {
		if (t.renderer.isVisible) {
			// editou is never reset, so this clear runs once per component.
			if(!Input.inputString.Equals(string.Empty) && !editou){
				st.Text = string.Empty;
				editou = true;
			}
			t.Text = st.Text;
		}
	}
}
