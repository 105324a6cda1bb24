using System;
using MivaFen.View.Forms;

namespace MivaFen.View
{
	/// <summary>Event arguments for the field events.</summary>
	public class PdfVisualFieldEventArgs : EventArgs
	{
		/// <summary>Holds the defined visual field reference.</summary>
		protected PdfVisualField visualField;

		/// <summary>Initializes a new instance of a PdfVisualFieldEventArgs class.</summary>
		/// <param name="annotation">The PdfVisualField instance that raises the event.</param>
		internal PdfVisualFieldEventArgs(PdfVisualField annotation)
		{
			// Stored as given with no null check; derived classes read this protected field
			// directly.
			visualField = annotation;
		}

		/// <summary>Gets the PdfVisualField instance that raises the event.</summary>
		public PdfVisualField VisualField
		{
			get
			{
				return visualField;
			}
		}
	}
}
