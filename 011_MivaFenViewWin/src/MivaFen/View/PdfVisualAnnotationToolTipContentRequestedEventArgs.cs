using System.ComponentModel;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
	/// <summary>Event arguments for annotation tool tip content requested events.</summary>
	public class PdfVisualAnnotationToolTipContentRequestedEventArgs : PdfVisualAnnotationEventArgs
	{
		/// <summary>
		/// Both values start as the caller supplied them; a handler can replace them before the
		/// tooltip is shown.
		/// </summary>
		private string _title;
		private string _contents;

		/// <summary>Initializes a new instance of an PdfVisualAnnotationToolTipContentRequestedEventArgs class.</summary>
		/// <param name="annotation">The PdfVisualAnnotation instance, that raises the event.</param>
		/// <param name="title">The title of the annotation tooltip.</param>
		/// <param name="contents">The contents of the annotation tooltip.</param>
		internal PdfVisualAnnotationToolTipContentRequestedEventArgs(PdfVisualAnnotation annotation, string title, string contents) : base(annotation)
		{
			_title = title;
			_contents = contents;
		}

		/// <summary>Gets or sets the title of the annotation tooltip.</summary>
		[Description("The title of the tooltip")]
		[Category("ToolTips")]
		[DefaultValue("{Subject}")]
		public string Title
		{
			get
			{
				return _title;
			}

			set
			{
				_title = value;
			}
		}

		/// <summary>Gets or sets the contents of the annotation tooltip.</summary>
		[Category("ToolTips")]
		[Description("The contents of the tooltip")]
		[DefaultValue("{Contents}")]
		public string Contents
		{
			get
			{
				return _contents;
			}

			set
			{
				_contents = value;
			}
		}

	}
}
