using System.Windows.Forms;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Represents the pdf document visual editing scope for specific pane.
	/// </summary>
	internal class ResourceConverter : FormInfo
	{
		#region fields

		protected ComponentLayout _pdfDocumentPage;

		#endregion
		#region constructors

		internal ResourceConverter(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView)
		{
		}

		#endregion
		#region properties

		/// <summary>
		/// No checks on get or set. Derived classes may also assign _pdfDocumentPage directly.
		/// </summary>
		internal ComponentLayout NavigateStore
		{
			get
			{
				return _pdfDocumentPage;
			}
			set
			{
				_pdfDocumentPage = value;
			}
		}

		#endregion
	}
}
