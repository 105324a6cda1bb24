using MivaFen.View.Annotations;

namespace MivaFen.View
{
	/// <summary>Event arguments for annotation delete events.</summary>
	public class PdfVisualAnnotationDeleteEventArgs : PdfVisualAnnotationEventArgs
	{
		/// <summary>
		/// Set false by the constructor, so a delete is blocked unless a handler allows it.
		/// </summary>
		private bool _allowDelete;

		/// <summary>Initializes a new instance of an PdfVisualAnnotationDeleteEventArgs class.</summary>
		/// <param name="annotation">The PdfVisualAnnotation instance that raises the event.</param>
		public PdfVisualAnnotationDeleteEventArgs(PdfVisualAnnotation annotation) : base(annotation)
		{
			// Unlike add, deleting is opt-in: a handler must set AllowDelete to true for the
			// removal to happen.
			_allowDelete = false;
		}

		/// <summary>Gets or sets a value indicating if the annotation is allowed to be removed from the view.</summary>
		public bool AllowDelete
		{
			get
			{
				return _allowDelete;
			}

			set
			{
				_allowDelete = value;
			}
		}
	}
}
