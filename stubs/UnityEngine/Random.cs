// Stand-in for the engine's Random.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		// min included, max excluded; with max below min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (min < max) return min + generator.Next(max - min);
			if (min > max) return min - generator.Next(min - max);
			return min;
		}
	}
}
