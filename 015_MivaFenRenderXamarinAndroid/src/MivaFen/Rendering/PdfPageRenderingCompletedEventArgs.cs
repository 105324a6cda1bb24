using System;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Provides information about page rendering completed event.
	/// </summary>
	public class PdfPageRenderingCompletedEventArgs : EventArgs
	{
		private int pageNumber;
		private bool cancel;

		/// <summary>
		/// Cancel always starts false; handlers set it, and rendering reads it after every handler
		/// has run.
		/// </summary>
		internal PdfPageRenderingCompletedEventArgs(int pageNumber)
		{
			this.pageNumber = pageNumber;
			this.cancel = false;
		}

		/// <summary>
		/// Gets the page index.
		/// </summary>
		public int PageNumber
		{
			// This is the zero-based index of the page just rendered, taken from the page range,
			// not the position in the output.
			get { return this.pageNumber; }
		}

		/// <summary>
		/// Gets or sets indication of whether to cancel rendering process.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}
}
