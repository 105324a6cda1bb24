using System;
namespace MivaFen.View
{
	/// <summary>Represents a visual page of the visual document.</summary>
	public class PdfVisualPage
	{
		private PdfVisualDocument document;
		private PdfPage page;
		private int index;
		/// <summary>Instantiates a new instance of the PdfVisualPage class.</summary>
		/// <param name="page">Fixed document page.</param>
		public PdfVisualPage(PdfPage page)
		{
			// A visual page always wraps a page.
			if (page == null)
			{
				throw new ArgumentNullException(MivaFen.View.Xamarin.Mac.StreamInvoker.DetachQueue(155));
			}
			this.page = page;
		}

		internal PdfVisualDocument JoinPlugin
		{
			get
			{
				return document;
			}
			set
			{
				document = value;
			}
		}

		/// <summary>Gets a rendered page.</summary>
		public PdfPage Page
		{
			get
			{
				return page;
			}
		}

		internal int PrintDockingPane
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}

		/// <summary>
		/// Pixel size at a zoom: points to 96 DPI pixels, rounded. A 612-point width at zoom 1
		/// gives 816.
		/// </summary>
		internal void ChangeNode(double zoom, out int width, out int height)
		{
            width = (int)(page.Width * zoom * 96.0 / 72.0 + 0.5);
            height = (int)(page.Height * zoom * 96.0 / 72.0 + 0.5);
		}
	}
}
