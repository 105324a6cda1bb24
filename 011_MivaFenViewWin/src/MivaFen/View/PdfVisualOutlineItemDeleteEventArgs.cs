namespace MivaFen.View
{
	/// <summary>Event arguments for outline item delete events.</summary>
	public class PdfVisualOutlineItemDeleteEventArgs : PdfVisualOutlineItemEventArgs
	{
		/// <summary>
		/// Deleting an outline item is opt-in: it stays blocked unless a handler sets AllowDelete
		/// to true.
		/// </summary>
		private bool _allowDelete;

		/// <summary>Initializes a new instance of an PdfVisualOutlineItemDeleteEventArgs class.</summary>
		/// <param name="outlineItem">The PdfVisualOutlineItem instance that raises the event.</param>
		public PdfVisualOutlineItemDeleteEventArgs(PdfVisualOutlineItem outlineItem) : base(outlineItem)
		{
			_allowDelete = false;
		}

		/// <summary>Gets or sets a value indicating if the outline item is allowed to be deleted from the view.</summary>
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
