/*
 * Holds an inclusive first and last page index, as produced by
 * PdfPageDisplayLayout.NavigateMenuItem.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	internal class VectorEventArgs
	{
		internal int versionCache;
		internal int rootContainer;

		internal VectorEventArgs(int first, int last)
		{
			this.versionCache = first;
			this.rootContainer = last;
		}
	}
}
