// Stand-in for UnityEngine.Random (Unity engine): pseudo-random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random sRandom = new System.Random();

		// Max is exclusive; when max <= min, min is returned.
		public static int Range(int min, int max)
		{
			return max <= min ? min : sRandom.Next(min, max);
		}

		// Both ends inclusive.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static float value
		{
			get { return (float)(sRandom.Next(0, 16777217) / 16777216.0); }
		}
	}
}
