/*
 * Fills the trailing ecCount entries of an int array with values computed over field.
 * BuildGenerator grows a cache of PackageInvoker generators one degree at a time. Encode takes the
 * leading entries as coefficients, applies FindView(ecCount, 1) and UncheckPlugin with the
 * generator, and writes element [1] of the result back into the array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Xamarin.iOS
{
	internal sealed class ReedSolomonEncoder
	{
		private ClientLoader field;
		private List<PackageInvoker> cachedGenerators;
		internal ReedSolomonEncoder(ClientLoader field)
		{
			this.field = field;
			cachedGenerators = new List<PackageInvoker>();
			cachedGenerators.Add(new PackageInvoker(field, new[] { 1 }));
		}
		private PackageInvoker BuildGenerator(int degree)
		{
			if (degree >= cachedGenerators.Count)
			{
				PackageInvoker lastGenerator = cachedGenerators[cachedGenerators.Count - 1];
				// Degree d is the degree d-1 entry combined through PrintCondition with {1,
				// field.FindView(d - 1)}; the cache starts with {1} for degree 0.
				for (int d = cachedGenerators.Count; d <= degree; d++)
				{
					PackageInvoker nextGenerator = lastGenerator.PrintCondition(new PackageInvoker(field, new[] { 1, field.FindView(d - 1) }));
					cachedGenerators.Add(nextGenerator);
					lastGenerator = nextGenerator;
				}
			}
			return cachedGenerators[degree];
		}
		internal void Encode(int[] data, int ecCount)
		{
			if (ecCount == 0)
				return;
			int dataCount = data.Length - ecCount;
			if (dataCount <= 0)
				return;
			var generator = BuildGenerator(ecCount);
			int[] dataCoefficients = new int[dataCount];
			Array.Copy(data, 0, dataCoefficients, 0, dataCount);
			var info = new PackageInvoker(field, dataCoefficients);
			int[] coefficients = info.FindView(ecCount, 1).UncheckPlugin(generator)[1].ShowVector();
			// A result shorter than ecCount is left-padded with zeros: with ecCount 10 and 8
			// coefficients, two zeros precede them.
			int zeroCount = ecCount - coefficients.Length;
			for (int i = 0; i < zeroCount; i++)
			{
				data[dataCount + i] = 0;
			}
			Array.Copy(coefficients, 0, data, dataCount + zeroCount, coefficients.Length);
		}
	}
}
