/*
 * Adds to the page-holding editor base a caller-supplied map from visual annotations to integer
 * indexes, stored by reference and exposed read-only.
 */
using System.Collections.Generic;
using MivaFen.View.Annotations;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf
{
	internal class DialogAttribute : PackageEditor
	{
		protected Dictionary<PdfVisualAnnotation, int> urlList;

		internal Dictionary<PdfVisualAnnotation, int> ListBitmap => urlList;

		internal DialogAttribute(PaneProvider provider, Dictionary<PdfVisualAnnotation, int> annotationIndexes, PdfVisualPage page, int pageIndex)
			: base(provider, page, pageIndex)
		{
			urlList = annotationIndexes;
		}
	}
}
