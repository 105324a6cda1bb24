using System.Drawing;
using System.Windows.Forms;
using MivaFen.Graphics;

namespace MivaFen.View
{
	/// <summary>Event arguments for page click events.</summary>
	public class PdfVisualPageClickEventArgs : PdfVisualPageEventArgs
	{
		/// <summary>
		/// View coordinates, as opposed to the PdfPoint values, which are in visual page units and
		/// document standard units.
		/// </summary>
		private Point _location;
		private PdfPoint _pageVisualPoint;
		private PdfPoint _pageStandardPoint;
		private MouseButtons _button;

		/// <summary>Initializes a new instance of an PdfVisualPageClickEventArgs class.</summary>
		/// <param name="page">The PdfVisualPage instance that raises the event.</param>
		/// <param name="pageNumber">The page number.</param>
		/// <param name="clickLocation">The click location in the view coordinates.</param>
		/// <param name="clickVisualPoint">The click location in the visual page units.</param>
		/// <param name="clickStandardPoint">The click location in the document standard units.</param>
		/// <param name="button">One of the MouseButtons values indicating which mouse button was pressed.</param>
		internal PdfVisualPageClickEventArgs(PdfVisualPage page, int pageNumber, Point clickLocation, PdfPoint clickVisualPoint, PdfPoint clickStandardPoint, MouseButtons button) : base(page, pageNumber)
		{
			// All values are fixed at construction; handlers can only read them.
			_location = clickLocation;
			_pageVisualPoint = clickVisualPoint;
			_pageStandardPoint = clickStandardPoint;
			_button = button;
		}

		/// <summary>Gets the current click location in the view coordinates.</summary>
		public Point Location
		{
			get
			{
				return _location;
			}
		}

		/// <summary>Gets the click location in the visual page units.</summary>
		public PdfPoint PageVisualPoint
		{
			get
			{
				return _pageVisualPoint;
			}
		}

		/// <summary>Gets the click location in the document standard units.</summary>
		public PdfPoint PageStandardPoint
		{
			get
			{
				return _pageStandardPoint;
			}
		}

		/// <summary>Gets one of the MouseButtons values indicating which mouse button was pressed.</summary>
		public MouseButtons Button
		{
			get
			{
				return _button;
			}
		}
	}
}
