/*
 * Detonate gives four new Spark objects one shared additive material, fires each in a random
 * direction at magnitude 200, then explodes the part.
 */
using UnityEngine;

namespace Brametro
{
	class LazorWarhead : PartModule
	{
		public float maxRange = 50f;

		public void Detonate()
		{
			Material mat = new Material(Shader.Find("Particles/Additive"));
			for (int i = 0; i < 4; i++)
			{
				Spark s = new GameObject("LazorWarhead Spark").AddComponent<Spark>();
				s.Initialize(mat, part.transform, 4f);
				s.Explode(Random.onUnitSphere * 200f);
			}
			part.explode();
		}
	}
}
