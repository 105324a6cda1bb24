/*
 * Pairs an array of Unicode code points with a ProcessAttribute and can rebuild the code points as
 * a list of words.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class PageFactory
	{
		private int[] codePoints;
		private ProcessAttribute attribute;

		internal PageFactory(int[] codePoints, ProcessAttribute attribute)
		{
			this.codePoints = codePoints;
			this.attribute = attribute;
		}

		internal int[] SplitAddin
		{
			get { return codePoints; }
		}

		internal ProcessAttribute DisposeAssistant
		{
			get { return attribute; }
		}

		internal string[] ToggleServer()
		{
			StringBuilder builder = new StringBuilder();

			// A code point may become two UTF-16 chars, and a surrogate or a value above 0x10FFFF
			// makes ConvertFromUtf32 throw.
			for (int i = 0; i < codePoints.Length; i++)
				builder.Append(Char.ConvertFromUtf32(codePoints[i]));

			// Splits only on spaces and newlines and drops empty entries, so "a  b\n" gives "a"
			// and "b"; tabs stay inside words.
			return builder.ToString().Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
