namespace MivaFen.Forms
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Annotations;

	/// <summary>
	/// PdfCheckBoxWidget Form field widget.
	/// Represents PDF CheckBox field widget.
	/// </summary>
	public class PdfCheckBoxWidget : PdfCheckWidget
	{
		/// <summary>
		/// Constructs new instance of PDF CheckBox field widet.
		/// </summary>
		public PdfCheckBoxWidget()
		{
		}

		/// <summary>
		/// Wraps an existing widget dictionary; the load flag is passed through unchanged to the
		/// base class.
		/// </summary>
		internal PdfCheckBoxWidget(PdfCosDictionary widgetDictionary, bool load)
			:
			base(widgetDictionary, load)
		{}


	}
}
