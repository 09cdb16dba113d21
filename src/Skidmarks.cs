using UnityEngine;

/// <summary>
/// Keeps the skid marks of the scene as a ring of sections; once the ring is full the oldest
/// sections are reused. Each section points back to the one before it in its strip.
/// </summary>
public class Skidmarks : MonoBehaviour
{
	public int maxMarks = 1024;
	// Sections closer than this to the previous one of the strip are not added.
	public float minDistance = 0.1f;
	public float groundOffset = 0.02f;

	public class MarkSection
	{
		public Vector3 pos;
		public Vector3 normal;
		public float intensity;
		public int lastIndex;
	}

	public MarkSection[] marcas;
	private int numMarks = 0;

	void Awake()
	{
		marcas = new MarkSection[maxMarks];
		for (int i = 0; i < maxMarks; i++)
			marcas[i] = new MarkSection();
	}

	/// <summary>
	/// Adds a section joined to lastIndex (-1 starts a new strip) and returns its index, to be
	/// passed back as lastIndex with the next one. Intensity is capped at 1.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		if (lastIndex != -1 && Vector3.Distance(pos + normal * groundOffset, marcas[lastIndex].pos) < minDistance)
			return lastIndex;
		int indice = numMarks % maxMarks;
		MarkSection marca = marcas[indice];
		marca.pos = pos + normal * groundOffset;
		marca.normal = normal;
		marca.intensity = Mathf.Min(intensity, 1f);
		marca.lastIndex = lastIndex;
		numMarks++;
		return indice;
	}
}
