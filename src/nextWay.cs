using UnityEngine;

// Waypoint de uma faixa da pista: o proximo da mesma faixa, e se marca a linha de chegada.
public class nextWay : MonoBehaviour
{
	public GameObject Proximo;
	public bool finish;
}
