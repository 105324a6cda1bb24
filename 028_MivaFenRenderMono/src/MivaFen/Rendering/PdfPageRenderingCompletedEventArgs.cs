/*
 * Event data for a finished page, carrying its document index and a Cancel flag that stops further
 * pages.
 */
using System;

namespace MivaFen.Rendering
{
	public class PdfPageRenderingCompletedEventArgs : EventArgs
	{
		private Int32 pageNumber;
		private Boolean cancel;
		internal PdfPageRenderingCompletedEventArgs(Int32 pageNumber)
		{
			this.pageNumber = pageNumber;
			cancel = false;
		}

		public Int32 PageNumber
		{
			get => pageNumber;
		}

		public Boolean Cancel
		{
			get => cancel;
			set => cancel = value;
		}
	}
}
