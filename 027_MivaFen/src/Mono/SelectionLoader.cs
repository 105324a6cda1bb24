/*
 * Pairs a run's code points with its DomainEditor; FormatActivity rebuilds the text and splits it
 * into words.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace MivaFen.Mono
{
	internal class SelectionLoader
	{
		private int[] codePoints;

		private DomainEditor properties;

		internal int[] ClearPlugin
		{
			get
			{
				return codePoints;
			}
		}

		internal DomainEditor OpenPackage
		{
			get
			{
				return properties;
			}
		}

		internal SelectionLoader(int[] codePoints, DomainEditor properties)
		{
			this.codePoints = codePoints;
			this.properties = properties;
		}

		internal string[] FormatActivity()
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < codePoints.Length; i++)
			{
				// ConvertFromUtf32 yields one or two chars per code point and throws for surrogate
				// or out-of-range values.
				builder.Append(char.ConvertFromUtf32(codePoints[i]));
			}
			// Splits on spaces and newlines and drops empty entries, so "a  b\n" gives two words
			// and an all-space run gives none.
			return builder.ToString().Split(new char[2]
			{
				' ',
				'\n'
			}, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
