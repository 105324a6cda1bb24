using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Compares two pages by expanded state.
	/// </summary>
	internal class PagesComparer : IComparer<PdfViewPageLayout>
	{
		public int Compare(PdfViewPageLayout x, PdfViewPageLayout y)
		{
			// Orders layouts ascending by ExpandedState; equal states compare as 0, so relative
			// order among them depends on the sort used.
			if (x.ExpandedState < y.ExpandedState)
			{
				return -1;
			}
			else if (x.ExpandedState > y.ExpandedState)
			{
				return 1;
			}

			return 0;
		}
	}
}
