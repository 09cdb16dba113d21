/*
 * Sets up one wheel's look from the player's saved parts. The tyre material comes from the front
 * or rear tyre index, depending on frontal, and an out-of-range index only logs an error. Only the
 * rim matching the wheel index keeps its renderer.
 */
using UnityEngine;

public class RodaChoose : MonoBehaviour
{
	public GameObject[] rodas;
	public GameObject pneu;
	public Material[] pneus;
	public bool frontal=false;

	// Use this for initialization
	void Start ()
	{
		int roda = MainScript.Equipamentos[2];
		int pneuf = MainScript.Equipamentos[3];
		int pneur = MainScript.Equipamentos[4];
		if(frontal)
		{
			if(pneuf < pneus.Length)
				pneu.renderer.material = pneus[pneuf];
			else
				Debug.LogError(" nao achei o pneu"+pneuf);
		}
		else
		{
			if(pneur < pneus.Length)
				pneu.renderer.material = pneus[pneur];
			else
				Debug.LogError(" nao achei o pneu"+pneur);
		}

		for(int i = 0; i< rodas.Length;i++){
			if(roda == i)
			{
				rodas[i].renderer.enabled=true; 
			}
			else
			{
				Destroy(rodas[i].renderer);
			}
		}
	}
}
