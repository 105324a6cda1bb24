using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
	/// <summary>Event arguments for annotation state change events.</summary>
	public class PdfVisualAnnotationStateChangeEventArgs : PdfVisualAnnotationEventArgs
	{
		/// <summary>
		/// The text annotation whose state changes; the base annotation reference holds the parent
		/// markup annotation instead.
		/// </summary>
		private PdfVisualTextAnnotation _textAnnotation;
		private bool _allowStateChange;
		private PdfTextAnnotationState _oldState;

		/// <summary>Initializes a new instance of an PdfVisualAnnotationStateChangeEventArgs class.</summary>
		/// <param name="markupAnnotation">The parent PdfVisualMarkupAnnotation instance.</param>
		/// <param name="textAnnotation">The new PdfVisualTextAnnotation instance, that triggers the event.</param>
		internal PdfVisualAnnotationStateChangeEventArgs(PdfVisualMarkupAnnotation markupAnnotation, PdfVisualTextAnnotation textAnnotation) : base(markupAnnotation)
		{
			_textAnnotation = textAnnotation;
			_allowStateChange = true;
			// Stays NoState when RebuildOptions matches neither branch or the lookup returns null.
			_oldState = PdfTextAnnotationState.NoState;

			// The previous state is taken from whatever the parent returns for this group, not
			// from the text annotation itself.
			if (textAnnotation.RebuildOptions == (Wpf.ConfigStub.GetParam(397)))
			{
				PdfVisualTextAnnotation stateAnnotation = markupAnnotation.SortConnection();


				// A null result leaves OldState as NoState.
				if (stateAnnotation != null)
				{
					_oldState = stateAnnotation.State;
				}
			}
			else if (textAnnotation.RebuildOptions == (Wpf.ConfigStub.GetParam(410)))
			{
				PdfVisualTextAnnotation stateAnnotation = markupAnnotation.ListActivator();

				if (stateAnnotation != null)
				{
					_oldState = stateAnnotation.State;
				}
			}
		}

		/// <summary>Gets the PdfVisualAnnotation instance that raises the event.</summary>
		public override PdfVisualAnnotation VisualAnnotation
		{
			get
			{
				return visualAnnotation;
			}
		}

		/// <summary>Gets the PdfVisualTextAnnotation instance, that triggers the event.</summary>
		public PdfVisualTextAnnotation StateChangeAnnotation
		{
			get
			{
				return _textAnnotation;
			}
		}

		/// <summary>Gets or sets a value indicating if the annotation state is allowed to change.</summary>
		public bool AllowStateChange
		{
			get
			{
				return _allowStateChange;
			}

			set
			{
				_allowStateChange = value;
			}
		}

		/// <summary>Gets the previous annotation state.</summary>
		public PdfTextAnnotationState OldState
		{
			get
			{
				return _oldState;
			}
		}

		/// <summary>Gets the new annotation state.</summary>
		public PdfTextAnnotationState NewState
		{
			// Read live on each call, so this returns the text annotation's current state rather
			// than a captured copy.
			get
			{
				return _textAnnotation.State;
			}
		}
	}
}
