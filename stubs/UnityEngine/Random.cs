// Stand-in for the Unity engine: Random, a static pseudo-random source backed by System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		// A fixed default seed, so that runs repeat; the host may reseed.
		static System.Random rng = new System.Random(0);

		internal static void Seed(int seed)
		{
			rng = new System.Random(seed);
		}

		// A number from 0 to 1.
		public static float value { get { return (float)rng.NextDouble(); } }

		// A number from min to max.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An integer in [min, max): max is exclusive. min == max gives min; max < min gives (max, min].
		public static int Range(int min, int max)
		{
			if (min < max) return min + rng.Next(max - min);
			if (min == max) return min;
			return min - rng.Next(min - max);
		}

		// A point inside the circle of radius 1, uniformly.
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = rng.NextDouble() * 2.0 * Math.PI;
				double radius = Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
			}
		}

		// A point on the sphere of radius 1, uniformly.
		public static Vector3 onUnitSphere
		{
			get
			{
				double z = rng.NextDouble() * 2.0 - 1.0;
				double angle = rng.NextDouble() * 2.0 * Math.PI;
				double r = Math.Sqrt(Math.Max(0.0, 1.0 - z * z));
				return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
			}
		}

		// A point inside the sphere of radius 1, uniformly.
		public static Vector3 insideUnitSphere
		{
			get
			{
				float radius = (float)Math.Pow(rng.NextDouble(), 1.0 / 3.0);
				return onUnitSphere * radius;
			}
		}

		// A rotation drawn uniformly from all rotations.
		public static Quaternion rotation
		{
			get
			{
				double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2.0 * Math.PI, u3 = rng.NextDouble() * 2.0 * Math.PI;
				double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}
