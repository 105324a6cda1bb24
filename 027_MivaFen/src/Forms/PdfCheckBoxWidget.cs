using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Annotations;

namespace MivaFen.Forms
{
	/// <summary>
	/// PDF checkbox widget.
	/// </summary>
	public class PdfCheckBoxWidget : PdfCheckWidget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCheckBoxWidget"/> class.
		/// </summary>
		public PdfCheckBoxWidget()
		{
		}

        /// <summary>
        /// Wraps an existing widget dictionary; loadContent is passed through to the base class.
        /// </summary>
        internal PdfCheckBoxWidget(PdfCosDictionary widgetDictionary, bool loadContent)
            : base(widgetDictionary, loadContent)
        {
        }
	}
}
