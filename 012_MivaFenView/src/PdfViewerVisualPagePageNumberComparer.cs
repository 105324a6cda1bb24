/*
 * Orders viewer pages by ascending PageNumber, returning -1, 1 or 0, so they can be sorted with
 * standard collection methods.
 */
using System.Collections.Generic;

namespace MivaFen.View
{
	internal class PdfViewerVisualPagePageNumberComparer : IComparer<PdfViewerVisualPage>
	{
		public int Compare(PdfViewerVisualPage x, PdfViewerVisualPage y)
		{
			if (x.PageNumber < y.PageNumber)
			{
				return -1;
			}
			else if (x.PageNumber > y.PageNumber)
			{
				return 1;
			}
			
			return 0;
		}
	}
}
