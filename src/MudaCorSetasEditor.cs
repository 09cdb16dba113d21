using UnityEngine;

// Cor padrao das setas e bolinhas do editor: amarela no modo de construcao, verde no de modificacao.
public class MudaCorSetasEditor : MonoBehaviour
{
	public Color CorPadrao = Color.yellow;

	public void SetCorPadrao(Color cor)
	{
		CorPadrao = cor;
		renderer.material.color = cor;
	}
}
