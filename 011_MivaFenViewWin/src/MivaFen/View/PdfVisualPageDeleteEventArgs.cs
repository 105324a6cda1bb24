namespace MivaFen.View
{
	/// <summary>Event arguments for page delete events.</summary>
	public class PdfVisualPageDeleteEventArgs : PdfVisualPageEventArgs
	{
		/// <summary>
		/// Set false by the constructor, so deleting a page is blocked unless a handler allows it.
		/// </summary>
		private bool _allowDelete;

		/// <summary>Initializes a new instance of an PdfVisualPageDeleteEventArgs class.</summary>
		/// <param name="page">The PdfVisualPage instance that raises the event.</param>
		/// <param name="pageNumber">The page number.</param>
		internal PdfVisualPageDeleteEventArgs(PdfVisualPage page, int pageNumber) : base(page, pageNumber)
		{
			// Opt-in: a handler must set AllowDelete to true before the page is removed.
			_allowDelete = false;
		}

		/// <summary>Gets or sets a value indicating if the page is allowed to be removed from the document.</summary>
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
