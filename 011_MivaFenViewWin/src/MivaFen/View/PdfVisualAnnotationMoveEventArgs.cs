using System.Drawing;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
	/// <summary>Event arguments for annotation move events.</summary>
	public class PdfVisualAnnotationMoveEventArgs : PdfVisualAnnotationEventArgs
	{
		/// <summary>
		/// Location and the two PdfPoint values describe the new position; OldPosition and
		/// NewPosition hold the rectangles before and after the move.
		/// </summary>
		private Point _location;
		private PdfPoint _pageVisualPoint;
		private PdfPoint _pageStandardPoint;
		private bool _allowHorizontalMove;
		private bool _allowVerticalMove;
		private PdfVisualRectangle _position;
		private PdfVisualRectangle _moveToPosition;

		/// <summary>Initializes a new instance of an PdfVisualAnnotationMoveEventArgs class.</summary>
		/// <param name="annotation">The PdfVisualAnnotation instance that raises the event.</param>
		/// <param name="location">The move location in the view coordinates.</param>
		/// <param name="annotationVisualPoint">The new annotation position in the visual annotation units.</param>
		/// <param name="annotationStandardPoint">The new annotation position in the document standard units.</param>
		/// <param name="position">The previous annotation position.</param>
		/// <param name="moveToPosition">The new annotation position.</param>
		internal PdfVisualAnnotationMoveEventArgs(PdfVisualAnnotation annotation, Point location, PdfPoint annotationVisualPoint, PdfPoint annotationStandardPoint, PdfVisualRectangle position, PdfVisualRectangle moveToPosition) : base(annotation)
		{
			_location = location;
			_pageVisualPoint = annotationVisualPoint;
			_pageStandardPoint = annotationStandardPoint;
			_position = position;
			_moveToPosition = moveToPosition;
			// Both axes start out allowed; a handler can lock one axis by clearing its flag, for
			// example clearing AllowVerticalMove to permit a horizontal-only drag.
			_allowHorizontalMove = true;
			_allowVerticalMove = true;
		}

		/// <summary>Gets the current annotation location in the view coordinates.</summary>
		public Point Location
		{
			get
			{
				return _location;
			}
		}

		/// <summary>Gets the new annotation position in the visual page units.</summary>
		public PdfPoint PageVisualPoint
		{
			get
			{
				return _pageVisualPoint;
			}
		}

		/// <summary>Gets the new annotation position in the document standard units.</summary>
		public PdfPoint PageStandardPoint
		{
			get
			{
				return _pageStandardPoint;
			}
		}

		/// <summary>Gets a value indicating if the annotation is allowed to move horizontally.</summary>
		public bool AllowHorizontalMove
		{
			// Only the flag is stored here; applying it to NewPosition is left to the code that
			// raised the event.
			get
			{
				return _allowHorizontalMove;
			}

			set
			{
				_allowHorizontalMove = value;
			}
		}

		/// <summary>Gets a value indicating if the annotation is allowed to move vertically.</summary>
		public bool AllowVerticalMove
		{
			get
			{
				return _allowVerticalMove;
			}

			set
			{
				_allowVerticalMove = value;
			}
		}

		/// <summary>Gets the previouse annotation position.</summary>
		public PdfVisualRectangle OldPosition
		{
			get
			{
				return _position;
			}
		}

		/// <summary>Gets the new annotation position.</summary>
		public PdfVisualRectangle NewPosition
		{
			get
			{
				return _moveToPosition;
			}
		}
	}
}
