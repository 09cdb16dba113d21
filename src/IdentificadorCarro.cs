using UnityEngine;

// Fica em cada painel de carro da garagem: o id do carro, a partir de 1.
public class IdentificadorCarro : MonoBehaviour
{
	public int IdCar;
}
