/*
 * Wraps one fixed-document page with the ID and owning document assigned to it, and gives its
 * pixel size at a zoom factor.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.View
{
	public class PdfVisualPage
	{
		private PdfVisualDocument visualDocument;
		private PdfPage page;

		private int pageID;

		public PdfVisualPage(PdfPage page)
		{
			if (page == null)
			{
				throw new ArgumentNullException("page");
			}

			this.page = page;
		}

		internal PdfVisualDocument VisualDocument
		{
			get
			{
				return this.visualDocument;
			}
			set
			{
				this.visualDocument = value;
			}
		}

		public PdfPage Page
		{
			get
			{
				return page;
			}
		}

		internal int PageID
		{
			get
			{
				return this.pageID;
			}
			set
			{
				this.pageID = value;
			}
		}

		internal void GetPageSizeForZoom(double zoomFactor, out int width, out int height)
		{			
			// Converts 72-per-inch points to 96-per-inch pixels and rounds to the nearest pixel: a
			// 612-point width at zoom 1.0 gives 816.
			width = (int)(this.page.Width * zoomFactor * 96.0 / 72.0 + 0.5);
			height = (int)(this.page.Height * zoomFactor * 96.0 / 72.0 + 0.5);
		}
	}
}
