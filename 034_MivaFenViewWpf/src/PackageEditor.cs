/*
 * Stores the page index and the pages an editor covers, turning a single page, an array or any
 * sequence into an array.
 */
using System.Collections.Generic;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf
{
	internal class PackageEditor : VectorToken
	{
		protected int nodeCount;

		protected PdfVisualPage[] activeVersion;

		internal int AllocateStub => nodeCount;

		internal PdfVisualPage[] UncheckPlugin => activeVersion;

		internal PackageEditor(PaneProvider provider, PdfVisualPage page, int pageIndex)
			: base(provider)
		{
			activeVersion = new PdfVisualPage[1] { page };
			nodeCount = pageIndex;
		}

		internal PackageEditor(PaneProvider provider, PdfVisualPage[] pages, int pageIndex)
			: base(provider)
		{
			// The array is kept by reference, so later changes made by the caller show here.
			activeVersion = pages;
			nodeCount = pageIndex;
		}

		internal PackageEditor(PaneProvider provider, IEnumerable<PdfVisualPage> pages, int pageIndex)
			: base(provider)
		{
			// The sequence is enumerated twice, once to count and once to copy, so it must yield
			// the same pages both times.
			int count = 0;
			foreach (PdfVisualPage page in pages)
			{
				count++;
			}
			activeVersion = new PdfVisualPage[count];
			count = 0;
			foreach (PdfVisualPage page in pages)
			{
				activeVersion[count++] = page;
			}
			nodeCount = pageIndex;
		}
	}
}
