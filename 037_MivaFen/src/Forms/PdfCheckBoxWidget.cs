using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
	/// <summary>
	/// The widget type of the check box field.
	/// </summary>
	public class PdfCheckBoxWidget : PdfCheckWidget
	{
		/// <summary>
		/// Initializes new instance of the PdfCheckBoxWidget class.
		/// </summary>
		public PdfCheckBoxWidget()
		{
		}

		/// <summary>
		/// Wraps an existing widget dictionary; loaded is passed on unchanged.
		/// </summary>
		internal PdfCheckBoxWidget(PdfCosDictionary dictionary, bool loaded)
			: base(dictionary, loaded)
		{
		}
	}
}
