/*
 * Gives a part one laser, created the first time Lazor is read and updated each physics frame. The
 * beam starts at the part's model/lazor child if there is one, else at the part itself.
 */
using UnityEngine;

namespace Brametro
{
	class LazorAimable : PartModule
	{
		public string color = "red";
		Lazor lazor;

		public Lazor Lazor
		{
			get { return lazor ?? (lazor = new Lazor(part.transform.Find("model/lazor") ?? part.transform, ColorByName(color))); }
		}

		public override void OnFixedUpdate()
		{
			Lazor.Update();
		}

		static Color ColorByName(string name)
		{
			// Any name not listed, including an empty one, gives red.
			switch (name)
			{
				case "green": return Color.green;
				case "blue": return Color.blue;
				case "yellow": return Color.yellow;
				case "magenta": return Color.magenta;
				case "white": return Color.white;
				default: return Color.red;
			}
		}
	}
}
