using System.Drawing;
using System.Windows.Forms;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
	/// <summary>Event arguments for annotation click events.</summary>
	public class PdfVisualAnnotationClickEventArgs : PdfVisualAnnotationEventArgs
	{
		/// <summary>
		/// View coordinates, as opposed to the two PdfPoint values, which are in visual annotation
		/// units and document standard units.
		/// </summary>
		private Point _location;
		private PdfPoint _pageVisualPoint;
		private PdfPoint _pageStandardPoint;
		private MouseButtons _button;

		/// <summary>Initializes a new instance of an PdfVisualAnnotationClickEventArgs class.</summary>
		/// <param name="annotation">The PdfVisualAnnotation instance that raises the event.</param>
		/// <param name="clickLocation">The click location in the view coordinates.</param>
		/// <param name="clickVisualPoint">The click location in the visual annotation units.</param>
		/// <param name="clickStandardPoint">The click location in the document standard units.</param>
		/// <param name="button">One of the MouseButtons values indicating which mouse button was pressed.</param>
		internal PdfVisualAnnotationClickEventArgs(PdfVisualAnnotation annotation, Point clickLocation, PdfPoint clickVisualPoint, PdfPoint clickStandardPoint, MouseButtons button) : base(annotation)
		{
			// All four values are stored as given and never change after construction; handlers
			// only read them.
			_location = clickLocation;
			_pageVisualPoint = clickVisualPoint;
			_pageStandardPoint = clickStandardPoint;
			// Button comes straight from the caller; which buttons raise the event is decided by
			// the code that creates these arguments.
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

		/// <summary>Gets the click location in the visual annotation units.</summary>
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
