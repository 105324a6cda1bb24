namespace MivaFen.View
{
	/// <summary>Event arguments for outline item add events.</summary>
	public class PdfVisualOutlineItemAddEventArgs : PdfVisualOutlineItemEventArgs
	{
		/// <summary>
		/// Adding an outline item is opt-out and goes ahead unless a handler sets AllowAdd to
		/// false.
		/// </summary>
		private bool _allowAdd;

		/// <summary>Initializes a new instance of an PdfVisualOutlineItemAddEventArgs class.</summary>
		/// <param name="outlineItem">The PdfVisualOutlineItem instance that raises the event.</param>
		public PdfVisualOutlineItemAddEventArgs(PdfVisualOutlineItem outlineItem) : base(outlineItem)
		{
			_allowAdd = true;
		}

		/// <summary>Gets or sets a value indicating if the outline item is allowed to be added to the document.</summary>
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
