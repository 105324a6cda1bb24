using System;

namespace MivaFen.View
{
	/// <summary>Event arguments for the outline item events.</summary>
	public class PdfVisualOutlineItemEventArgs : EventArgs
	{
		/// <summary>Holds the defined visual outline item reference.</summary>
		protected PdfVisualOutlineItem visualOutlineItem;

		/// <summary>Initializes a new instance of a PdfVisualOutlineItemEventArgs class.</summary>
		/// <param name="outlineItem">The PdfVisualOutlineItem instance that raises the event.</param>
		internal PdfVisualOutlineItemEventArgs(PdfVisualOutlineItem outlineItem)
		{
			// Stored as given with no null check; derived classes read this protected field
			// directly.
			visualOutlineItem = outlineItem;
		}

		/// <summary>Gets the PdfVisualOutlineItem instance that raises the event.</summary>
		public PdfVisualOutlineItem VisualOutlineItem
		{
			get
			{
				return visualOutlineItem;
			}
		}
	}
}
