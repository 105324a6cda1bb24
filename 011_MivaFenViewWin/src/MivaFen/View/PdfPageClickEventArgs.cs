using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Graphics;

namespace MivaFen.View
{
	/// <summary>
	/// Provides data for PdfViewerBase.PdfPageClick event.
	/// </summary>
	public class PdfPageClickEventArgs : System.EventArgs
	{
		private int pageNumber;
		private PointF viewerPoint;
		/// <summary>
		/// Unrotated page coordinates with the PDF origin at bottom left.
		/// </summary>
		private PdfPoint pageVisualPoint;
		/// <summary>
		/// Coordinates in the rotated page system with the origin at top left.
		/// </summary>
		private PdfPoint pageStandardPoint;
		private MouseButtons button;

		/// <summary>
		/// Button is not set here; it is assigned afterwards through the internal setter.
		/// </summary>
		internal PdfPageClickEventArgs(int pageNumber, float viewerX, float viewerY, PdfPoint pageVisualPoint, PdfPoint pageStandardPoint)
		{
			this.pageNumber = pageNumber;
			// Viewer coordinates are kept as floats to match the viewer's mouse coordinate system.
			this.viewerPoint = new PointF(viewerX, viewerY);
			this.pageVisualPoint = pageVisualPoint;
			this.pageStandardPoint = pageStandardPoint;
		}

		/// <summary>
		/// Gets the number of clicked page.
		/// </summary>
		public int PageNumber
		{
			get
			{
				return pageNumber;
			}
		}

		/// <summary>
		/// Gets viewer coordinates of clicking point in viewer window coordinate system (the same system, where the mouse events are defined).
		/// </summary>
		public PointF ViewerPoint
		{
			get
			{
				return viewerPoint;
			}
		}

		/// <summary>
		/// Gets coordinates of clicking point in clicked page coordinate system (the same system, where page content is defined).
		/// Pdf page content has origin in left bottom corner.
		/// </summary>
		public PdfPoint PageVisualPoint
		{
			get
			{
				return pageVisualPoint;
			}
		}

		/// <summary>
		/// Gets coordinates of clicking point in rotated clicked page coordinate system (coordinates, which are used in PdfShape, PdfAnnotation and some other classes).
		/// Rotated clicked page coordinate system is the same as PDF clicked page coordinates, rotated in visual (clockwise) direction.
		/// Pdf page content has origin in left top corner.
		/// </summary>
		public PdfPoint PageStandardPoint
		{
			get
			{
				return pageStandardPoint;
			}
		}

		/// <summary>
		/// Gets which mouse button was pressed.
		/// </summary>
		public MouseButtons Button
		{
			get
			{
				return button;
			}
			internal set
			{
				button = value;
			}
		}
	}
}
