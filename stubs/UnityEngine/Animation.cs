// Stand-in for the engine's Animation: it animates nothing, but plays for the length of its clip.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		float startedAt = float.NegativeInfinity;

		public void Play() { startedAt = Time.time; }

		public bool isPlaying { get { return clip != null && Time.time < startedAt + clip.length; } }
	}
}
