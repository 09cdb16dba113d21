/*
 * Gives the object its own copy of its material tinted mycolor, leaving the shared material
 * unchanged. On any collision it sends ReslotBtn up the other object's hierarchy without requiring
 * a receiver.
 */
using UnityEngine;

public class Secairaqui : MonoBehaviour
{
	Material mymaterial;
	public Color mycolor = Color.green;

	// Use this for initialization
	void Start ()
	{
		mymaterial = new Material (renderer.material);
		mymaterial.SetColor ("_Color", mycolor);
		renderer.material = mymaterial;
	}

	void OnCollisionEnter (Collision collision)
	{
		collision.collider.gameObject.SendMessageUpwards ("ReslotBtn", SendMessageOptions.DontRequireReceiver);
	}
}
