using System;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
	/// <summary>Event arguments for the annotations events.</summary>
	public class PdfVisualAnnotationEventArgs : EventArgs
	{
		/// <summary>Holds the defined visual annotation reference.</summary>
		protected PdfVisualAnnotation visualAnnotation;

		/// <summary>Initializes a new instance of a PdfVisualAnnotationEventArgs class.</summary>
		/// <param name="annotation">The PdfVisualAnnotation instance that raises the event.</param>
		internal PdfVisualAnnotationEventArgs(PdfVisualAnnotation annotation)
		{
			// Stored as given with no null check; derived classes read this protected field
			// directly.
			visualAnnotation = annotation;
		}

		/// <summary>Gets the PdfVisualAnnotation instance that raises the event.</summary>
		public virtual PdfVisualAnnotation VisualAnnotation
		{
			// Virtual so that derived arguments can report a different annotation; the state
			// change arguments override it.
			get
			{
				return visualAnnotation;
			}
		}
	}
}
