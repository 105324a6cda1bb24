/*
 * Font metrics whose per-code lookup reads a 256-slot int table rather than anything in the base
 * class. The table starts zeroed and can be replaced whole through ShowBitmap.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	class Bookmark : PdfFontMetrics
	{
		private int[] previousGenerator;
		
		internal Bookmark(string sessionCount, double activePath, double filterInitialized, double parentQuery, double optionsCollection, double parentFilter, double logToken, double urlSet, double lastNames, double wrapper, double[] nextPropStore) : base(sessionCount, activePath, filterInitialized, parentQuery, optionsCollection, parentFilter, logToken, urlSet, lastNames, wrapper, nextPropStore)
		{
			previousGenerator = new int[256];
		}

		internal int[] ShowBitmap
		{
			get
			{
				return this.previousGenerator;
			}
			set
			{
				this.previousGenerator = value;
			}
		}
		
		internal override int BatchBuildReference(int sessionCount)
		{
			var result = 0;
			// Codes outside the table, negative or past its length, yield 0 rather than throwing.
			// For example, code 300 with the default table gives 0.
			if (sessionCount >= 0 &&
				sessionCount < previousGenerator.Length)
			{
				result = previousGenerator[sessionCount];
			}
			
			return result;
		}
	}
}
