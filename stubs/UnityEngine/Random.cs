// Stand-in for the Unity engine (UnityEngine): Random, seedable by the host.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        // Host side: restart the sequence from a seed.
        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Max is exclusive; an empty range gives min, as Unity does.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        // Max is inclusive.
        public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.x * v.x + v.y * v.y + v.z * v.z <= 1f) return v;
                }
            }
        }
    }
}
