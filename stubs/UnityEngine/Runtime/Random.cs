// Engine stand-in (replaces Unity's UnityEngine): Random over System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        /// <summary>
        /// Never returns 1, unlike Unity's inclusive value.
        /// </summary>
        public static float value => (float)rng.NextDouble();

        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }
}
