/*
 * CVertexWeight pairs a vertex index with a local position and a weight, and CWeightList groups
 * such weights under one Transform. SpecialFX only holds GameObject, particle, collider and audio
 * references, on an object that must carry a SkinnedMeshRenderer.
 */
using UnityEngine;
using System.Collections;

class CVertexWeight
{
	public int index;
	public Vector3 localPosition;
	public float weight;

	public CVertexWeight (int i, Vector3 p, float w)
	{
		index = i;
		localPosition = p;
		weight = w;
	}
}

class CWeightList
{
	public Transform transform;
	public ArrayList weights;

	public CWeightList ()
	{
		weights = new ArrayList ();
	}
}

[RequireComponent (typeof(SkinnedMeshRenderer))]
public class SpecialFX : MonoBehaviour
{
	public GameObject amassador;
	public Transform ParticlePosition;
	public ParticleEmitter ParticleEm;
	public Collider colisor;
	public AudioSource Faisca;
}
