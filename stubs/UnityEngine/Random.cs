// Stand-in for UnityEngine.Random (Unity engine, not rebuilt): the members the game calls, from one fixed seed so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random(12345);

        // 0 to 1, both ends included.
        public static float value
        {
            get { return (float)rng.NextDouble(); }
        }

        // min to max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded; min when they are equal.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        }
    }
}
