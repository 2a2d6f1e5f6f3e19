/*
 * Maps a camera display mode to the material used to draw the camera picture. The sepia and
 * grayscale materials are built once, the first time MultiMaterial is used.
 */
using UnityEngine;

namespace Brametro
{
	enum CameraModes { Normal, Sepia, Grayscale }

	static class CameraFilter
	{
		public static Material normal = new Material(Shader.Find("Unlit/Texture"));

		public static Material Material(CameraModes mode)
		{
			switch (mode)
			{
				case CameraModes.Sepia: return MultiMaterial.Sepiatone;
				case CameraModes.Grayscale: return MultiMaterial.Grayscale;
				// Normal, and any value outside the enum, gives the plain unlit texture material.
				default: return normal;
			}
		}
	}

	static class MultiMaterial
	{
		public static Material Sepiatone = new Material(Shader.Find("Hidden/Sepiatone Effect"));
		public static Material Grayscale = new Material(Shader.Find("Hidden/Grayscale Effect"));

		/// <summary>
		/// Runs before the first use of MultiMaterial, so Grayscale has its ramp texture and offset
		/// before anyone draws with it; Sepiatone needs no setup here.
		/// </summary>
		static MultiMaterial()
		{
			Grayscale.SetTexture("_RampTex", Util.LoadTexture(256, 1, "ramp_grayscale.png"));
			Grayscale.SetFloat("_RampOffset", 0f);
		}
	}
}
