/*
 * Holds one run of Unicode code points with its layout data, and rebuilds the run as a string to
 * split it into words.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
	class AddinInvoker
	{
		int[] codePoints;

		AssistantLayout runInfo;

		internal AddinInvoker(int[] codePoints, AssistantLayout runInfo)
		{
			this.codePoints = codePoints;
			this.runInfo = runInfo;
		}

		internal int[] IncreaseTreeNode => codePoints;

		internal AssistantLayout UnregisterConfig => runInfo;

		internal string[] FreePane()
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < codePoints.Length; i++)
			{
				// ConvertFromUtf32 gives two chars for code points above 0xFFFF, so such a
				// character stays whole.
				stringBuilder.Append(char.ConvertFromUtf32(codePoints[i]));
			}
			// Splits on spaces and newlines; RemoveEmptyEntries makes consecutive separators yield
			// no empty words.
			return stringBuilder.ToString().Split(new char[2]
			{
				' ',
				'\n'
			}, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
