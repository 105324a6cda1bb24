using System.Drawing;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
	/// <summary>Event arguments for annotation tool tip popup events.</summary>
	public class PdfVisualAnnotationToolTipPopupEventArgs : PdfVisualAnnotationEventArgs
	{
		/// <summary>
		/// Starts as the value passed by the caller, not always false.
		/// </summary>
		private bool _cancel;
		/// <summary>
		/// Handlers can change the size as well as cancel; the raiser reads both values back
		/// afterwards.
		/// </summary>
		private Size _toolTipSize;

		/// <summary>Initializes a new instance of an PdfVisualAnnotationToolTipPopupEventArgs class.</summary>
		/// <param name="annotation">The PdfVisualAnnotation instance, that raises the event.</param>
		/// <param name="cancel">A value indicating if the tooltip displaying should be canceled.</param>
		/// <param name="toolTipSize">The actual size of the annotation tooltip.</param>
		internal PdfVisualAnnotationToolTipPopupEventArgs(PdfVisualAnnotation annotation, bool cancel, Size toolTipSize) : base(annotation)
		{
			_cancel = cancel;
			_toolTipSize = toolTipSize;
		}

		/// <summary>Gets or sets a value indicating if the tooltip displaying should be canceled.</summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}

			set
			{
				_cancel = value;
			}
		}

		/// <summary>Gets or sets the tooltip size.</summary>
		public Size ToolTipSize
		{
			get
			{
				return _toolTipSize;
			}

			set
			{
				_toolTipSize = value;
			}
		}
	}
}
