/*
 * Keeps filho at pai's position without parenting, even in edit mode. Once the static NovaPosicao
 * flag is set and the manager's current panel has stopped transitioning, filho moves to NovoPai.
 * The static Esconder flag sends it back to pai and takes priority over Aparecer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class fakeChild : MonoBehaviour
{
	public Transform pai;

	public Transform filho;

	public Transform NovoPai;

	public bool Atualizar;

	public static bool NovaPosicao;

	public static bool Esconder;

	public static bool Aparecer;

	public UIPanelManager manager;

	public bool Visivel;

	private void Start()
	{
		filho.position = pai.position;
	}

	private void Update()
	{
		if (Atualizar)
		{
			filho.position = pai.position;
		}
		if (NovaPosicao && !manager.CurrentPanel.IsTransitioning)
		{
			filho.position = NovoPai.position;
			Aparecer = true;
			NovaPosicao = false;
		}
		if (Esconder)
		{
			filho.position = pai.position;
		}
		else if (Aparecer)
		{
			filho.position = NovoPai.position;
		}
	}
}
