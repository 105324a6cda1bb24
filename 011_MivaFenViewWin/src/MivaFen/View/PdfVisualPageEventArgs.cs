using System;

namespace MivaFen.View
{
	/// <summary>Event arguments for the page events.</summary>
	public class PdfVisualPageEventArgs : EventArgs
	{
		/// <summary>
		/// The page number is passed separately from the page instance and is stored unchecked.
		/// </summary>
		private PdfVisualPage _page;
		private int _pageNumber;

		/// <summary>Initializes a new instance of a PdfVisualPageEventArgs class.</summary>
		/// <param name="page">The PdfVisualPage instance that raises the event.</param>
		/// <param name="pageNumber">The page number.</param>
		internal PdfVisualPageEventArgs(PdfVisualPage page, int pageNumber)
		{
			_page = page;
			_pageNumber = pageNumber;
		}

		/// <summary>Gets the PdfVisualPage instance that raises the event.</summary>
		public PdfVisualPage VisualPage
		{
			get
			{
				return _page;
			}
		}

		/// <summary>Gets the page number.</summary>
		public int PageNumber
		{
			get
			{
				return _pageNumber;
			}
		}
	}
}
