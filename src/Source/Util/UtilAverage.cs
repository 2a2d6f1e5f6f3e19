/*
 * Keeps a running sum, so each new value costs one add and at most one subtract; value holds the
 * latest average.
 */
using System.Collections.Generic;

namespace Brametro
{
	// Moving average of the last n values.
	class UtilAverage
	{
		Queue<double> values = new Queue<double>();
		int n;
		double sum = 0;
		public double value = 0;

		public UtilAverage(int n)
		{
			this.n = n;
		}

		public double Average(double x)
		{
			values.Enqueue(x);
			sum += x;
			if (values.Count > n) sum -= values.Dequeue();
			value = sum / values.Count;
			return value;
		}

		public static implicit operator double(UtilAverage a) { return a.value; }
	}
}
