// Stand-in for CenterSpace.Free.MersenneTwister, a random generator: draws from System.Random.
namespace CenterSpace.Free
{
    public class MersenneTwister
    {
        readonly System.Random random = new System.Random();

        /// <summary>From min to max, both ends included.</summary>
        public int Next(int min, int max) => random.Next(min, max + 1);

        /// <summary>From min to max.</summary>
        public float NextFloat(float min, float max) => min + (max - min) * (float)random.NextDouble();
    }
}
