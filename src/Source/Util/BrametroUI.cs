/*
 * Draws one GUILayout toggle for an enum value and returns the new selection: unticking the
 * current mode yields fallback, ticking another mode selects it, and otherwise current is kept.
 */
using UnityEngine;
using System;

namespace Brametro
{
	class EnumToggleGroup<E> where E : IConvertible
	{
		E fallback;

		public EnumToggleGroup(E fallback)
		{
			this.fallback = fallback;
		}

		public E SelectMode(E current, E test, string s, int width)
		{
			if (current.Equals(test))
			{
				if (!GUILayout.Toggle(true, s, GUILayout.Width(width)))
				{
					return fallback;
				}
				else
				{
					return test;
				}
			}
			else
			{
				if (GUILayout.Toggle(false, s, GUILayout.Width(width)))
				{
					return test;
				}
			}
			return current;
		}
	}
}
