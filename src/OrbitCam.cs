using UnityEngine;

/// <summary>
/// Gira a camera em que esta ao redor de target, arrastando com o mouse ou com um dedo. The camera
/// keeps its distance to the target and follows it when TrackEditor moves the target.
/// </summary>
public class OrbitCam : MonoBehaviour
{
	public Vector3 target;
	// Degrees per pixel dragged.
	public float velocidade = 0.3f;

	private Vector3 ultimoAlvo;
	private bool temAlvo = false;
	private Vector3 ultimaPos;

	public void orbit_mouse()
	{
		if (Input.GetMouseButtonDown(0))
			ultimaPos = Input.mousePosition;
		if (Input.GetMouseButton(0))
		{
			Gira(Input.mousePosition - ultimaPos);
			ultimaPos = Input.mousePosition;
		}
		else
			Gira(Vector3.zero);
	}

	public void orbit_touch()
	{
		if (Input.touchCount == 1)
		{
			Touch toque = Input.GetTouch(0);
			if (toque.phase == TouchPhase.Began)
				ultimaPos = toque.position;
			if (toque.phase == TouchPhase.Moved)
			{
				Gira((Vector3)toque.position - ultimaPos);
				ultimaPos = toque.position;
				return;
			}
		}
		Gira(Vector3.zero);
	}

	// A horizontal drag turns around the world up axis; a vertical one raises or lowers the
	// camera, which stays above the target's horizon and does not pass over the top.
	void Gira(Vector3 arrasto)
	{
		if (!temAlvo)
		{
			ultimoAlvo = target;
			temAlvo = true;
		}
		Quaternion giro = Quaternion.AngleAxis(arrasto.x * velocidade, Vector3.up);
		Vector3 offset = giro * (transform.position - ultimoAlvo);
		Vector3 elevado = Quaternion.AngleAxis(arrasto.y * velocidade, giro * transform.right) * offset;
		float angulo = Vector3.Angle(Vector3.up, elevado);
		if (angulo < 89f && (angulo > 1f || angulo > Vector3.Angle(Vector3.up, offset)))
			offset = elevado;
		transform.position = target + offset;
		transform.LookAt(target);
		ultimoAlvo = target;
	}
}
