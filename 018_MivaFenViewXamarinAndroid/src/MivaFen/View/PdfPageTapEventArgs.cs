using System;
using System.Drawing;
using MivaFen.Graphics;

namespace MivaFen.View {

	/// <summary>
	/// Event arguments for the PdfPageTapped event.
	/// </summary>
	public class PdfPageTapEventArgs : EventArgs {
		private readonly int _pageNumber;
		private readonly PointF viewerPoint;
		private readonly PdfPoint standardPoint;
		private readonly PdfPoint visualPoint;

		/// <summary>
		/// x and y are viewer coordinates; page1 and page2 are already converted page points and
		/// are stored as given.
		/// </summary>
		internal PdfPageTapEventArgs(int pageNumber, float x, float y, PdfPoint page1, PdfPoint page2) {
			_pageNumber = pageNumber;
			viewerPoint = new PointF(x, y);
			standardPoint = page1;
			visualPoint = page2;
		}

		/// <summary>
		/// Number of page in document.
		/// </summary>
		public int PageNumber { get { return _pageNumber; } }

		/// <summary>
		/// Point coordinate in viewer.
		/// </summary>
		public PointF ViewerPoint { get { return viewerPoint; } }

		/// <summary>
		/// Corresponding point in page.
		/// </summary>
		public PdfPoint PageVisualPoint { get { return standardPoint; } }

		/// <summary>
		/// Point in standard settings.
		/// </summary>
		public PdfPoint PageStandardPoint { get { return visualPoint; } }
	}
}
