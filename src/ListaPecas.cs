using UnityEngine;

// Prefabs das pecas da pista pelo indice da peca (0 a 12).
public class ListaPecas : MonoBehaviour
{
	public GameObject[] pecas;

	// An empty slot or an index past the list gives null, so MontaPista skips that piece.
	public GameObject this[int indice]
	{
		get
		{
			if (indice < 0 || indice >= pecas.Length)
				return null;
			return pecas[indice];
		}
	}
}
