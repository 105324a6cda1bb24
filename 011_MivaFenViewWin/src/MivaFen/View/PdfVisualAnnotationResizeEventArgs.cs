using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
	/// <summary>Event arguments for annotation resize events.</summary>
	public class PdfVisualAnnotationResizeEventArgs : PdfVisualAnnotationEventArgs
	{
		/// <summary>
		/// Each axis is allowed or blocked independently, so a handler can fix the width while
		/// still letting the height change.
		/// </summary>
		private bool _allowHorizontalResize;
		private bool _allowVerticalResize;
		private PdfVisualRectangle _size;
		private PdfVisualRectangle _resizeToSize;

		/// <summary>Initializes a new instance of an PdfVisualAnnotationResizeEventArgs class.</summary>
		/// <param name="annotation">The PdfVisualAnnotation instance that raises the event.</param>
		/// <param name="size">The previous annotation size.</param>
		/// <param name="resizeToSize">The new annotation size.</param>
		internal PdfVisualAnnotationResizeEventArgs(PdfVisualAnnotation annotation, PdfVisualRectangle size, PdfVisualRectangle resizeToSize) : base(annotation)
		{
			// OldSize and NewSize are both full rectangles, so a handler can compare any of their
			// dimensions.
			_size = size;
			_resizeToSize = resizeToSize;
			// Resizing starts out allowed on both axes and is blocked only if a handler clears a
			// flag.
			_allowHorizontalResize = true;
			_allowVerticalResize = true;
		}

		/// <summary>Gets a value indicating if the annotation is allowed to resize horizontally.</summary>
		public bool AllowHorizontalResize
		{
			get
			{
				return _allowHorizontalResize;
			}

			set
			{
				_allowHorizontalResize = value;
			}
		}

		/// <summary>Gets a value indicating if the annotation is allowed to resize vertically.</summary>
		public bool AllowVerticalResize
		{
			get
			{
				return _allowVerticalResize;
			}

			set
			{
				_allowVerticalResize = value;
			}
		}

		/// <summary>Gets the previous annotation size.</summary>
		public PdfVisualRectangle OldSize
		{
			get
			{
				return _size;
			}
		}

		/// <summary>Gets the new annotation size.</summary>
		public PdfVisualRectangle NewSize
		{
			get
			{
				return _resizeToSize;
			}
		}
	}
}
