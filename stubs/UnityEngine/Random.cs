// Stand-in for UnityEngine.Random: random numbers from System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random rnd = new System.Random();

        // Max is exclusive; an empty range gives min.
        public static int Range(int min, int max)
        {
            return max > min ? rnd.Next(min, max) : min;
        }

        // Max is inclusive.
        public static float Range(float min, float max)
        {
            return min + (float)rnd.NextDouble() * (max - min);
        }
    }
}
