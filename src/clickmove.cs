using UnityEngine;

/// <summary>
/// Player input for IACar, taken from the control type chosen in the menu. Touch: the point touched
/// (or clicked) on the ground becomes this object's position, and the car drives toward it.
/// Digital and Zeemote: the Horizontal and Vertical axes steer and accelerate the car.
/// </summary>
public class clickmove : MonoBehaviour
{
	public bool zeeinput;
	public float turn;
	public float acell;
	public bool recovery;
	public bool Relativitycar;
	public bool click;

	void Update()
	{
		zeeinput = MainScript.Zeemote;
		Relativitycar = MainScript.Relativity;
		click = !zeeinput && !Relativitycar;

		if (zeeinput || Relativitycar)
		{
			turn = Input.GetAxis("Horizontal");
			acell = Input.GetAxis("Vertical");
			// IACar clears it when it acts on it and starts the recovery.
			if (zeeinput && InputControles.Recover())
				recovery = true;
		}
		else
		{
			Vector3 ponto;
			if (Input.touchCount > 0)
				ponto = Input.GetTouch(0).position;
			else if (Input.GetMouseButton(0))
				ponto = Input.mousePosition;
			else
				return;
			// The ground plane is taken at this object's height, which IACar sets to the car's.
			Ray raio = Camera.main.ScreenPointToRay(ponto);
			Plane chao = new Plane(Vector3.up, transform.position);
			float distancia;
			if (chao.Raycast(raio, out distancia))
				transform.position = raio.GetPoint(distancia);
		}
	}
}
