namespace MivaFen.View
{
	using System;

	#region <<---<<  PdfPageClickEventArgs  >>--->>

	/// <summary>
	///  Provides information about a page click event.
	/// </summary>
	public class PdfPageClickEventArgs : EventArgs
	{
		private int pageNumber;
		/// <summary>
		/// Holds the click position in viewer coordinates, not page coordinates.
		/// </summary>
		private Windows.Foundation.Point viewerPoint;
		/// <summary>
		/// The clicked point in the page visual coordinate system, alongside the point in the base
		/// page system below.
		/// </summary>
		private Graphics.PdfPoint pageVisualPoint;
		private Graphics.PdfPoint pageStandardPoint;

		/// <summary>
		/// The viewer point is rebuilt from the float coordinates, while both page points are
		/// stored exactly as passed.
		/// </summary>
		internal PdfPageClickEventArgs(int pageNumber, float x, float y, Graphics.PdfPoint pageVisualPoint, Graphics.PdfPoint pageStandardPoint)
		{
			this.pageNumber = pageNumber;
			this.viewerPoint = new Windows.Foundation.Point(x, y);
			this.pageVisualPoint = pageVisualPoint;
			this.pageStandardPoint = pageStandardPoint;
		}

		/// <summary>
		///  Gets a number of the page. This property contains page number of the page that was clicked.
		/// </summary>
		/// <value> Returns <see cref="Int32"/> value. </value>
		public int PageNumber
		{
			get { return this.pageNumber; }
		}

		/// <summary>
		///  Gets a point located in the viewer coordinate system. This property contains point where the page has been clicked.
		/// </summary>
		/// <value> Returns <see cref="Windows.Foundation.Point"/> structure. </value>
		public Windows.Foundation.Point ViewerPoint
		{
			get { return this.viewerPoint; }
		}

		/// <summary>
		///  Gets a point located in the page visual coordinate system. This property contains point where the page has been clicked.
		/// </summary>
		/// <value> Returns <see cref="Graphics.PdfPoint"/> structure. </value>
		public Graphics.PdfPoint PageVisualPoint
		{
			get { return this.pageVisualPoint; }
		}

		/// <summary>
		///  Gets a point located in the base page coordinate system. This property contains point where the page has been clicked.
		/// </summary>
		/// <value> Returns <see cref="Graphics.PdfPoint"/> structure. </value>
		public Graphics.PdfPoint PageStandardPoint
		{
			get { return this.pageStandardPoint; }
		}
	}

	#endregion
}
