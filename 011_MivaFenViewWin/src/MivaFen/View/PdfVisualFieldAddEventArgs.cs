using MivaFen.View.Forms;

namespace MivaFen.View
{
	/// <summary>Event arguments for field add events.</summary>
	public class PdfVisualFieldAddEventArgs : PdfVisualFieldEventArgs
	{
		/// <summary>
		/// Set true by the constructor, so a field is added unless a handler sets AllowAdd to
		/// false.
		/// </summary>
		private bool _allowAdd;

		/// <summary>Initializes a new instance of an PdfVisualFieldAddEventArgs class.</summary>
		/// <param name="annotation">The PdfVisualField instance that raises the event.</param>
		public PdfVisualFieldAddEventArgs(PdfVisualField annotation) : base(annotation)
		{
			_allowAdd = true;
		}

		/// <summary>Gets or sets a value indicating if the field is allowed to be added to the document.</summary>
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
