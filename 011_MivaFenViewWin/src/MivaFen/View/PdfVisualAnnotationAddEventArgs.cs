using MivaFen.View.Annotations;

namespace MivaFen.View
{
	/// <summary>Event arguments for annotation add events.</summary>
	public class PdfVisualAnnotationAddEventArgs : PdfVisualAnnotationEventArgs
	{
		/// <summary>
		/// Set true by the constructor, so an add goes ahead unless a handler clears it.
		/// </summary>
		private bool _allowAdd;

		/// <summary>Initializes a new instance of an PdfVisualAnnotationAddEventArgs class.</summary>
		/// <param name="annotation">The PdfVisualAnnotation instance that raises the event.</param>
		public PdfVisualAnnotationAddEventArgs(PdfVisualAnnotation annotation) : base(annotation)
		{
			// Adding is opt-out: a handler must set AllowAdd to false to block it.
			_allowAdd = true;
		}

		/// <summary>Gets or sets a value indicating if the annotation is allowed to be added to the document.</summary>
		public bool AllowAdd
		{
			get
			{
				return _allowAdd;
			}

			set
			{
				_allowAdd = value;
			}
		}
	}
}
