/*
 * Handler that only adds a settable ConfigInfo value, exposed as EditDockingPane, and overrides
 * none of the inherited handlers.
 */
namespace MivaFen.View.Win
{
	internal class CommandEventArgs : ProcessAttribute
	{
		protected ConfigInfo editDockingPane;

		internal CommandEventArgs(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView)
		{
		}

		internal ConfigInfo EditDockingPane
		{
			get
			{
				return this.editDockingPane;
			}

			set
			{
				this.editDockingPane = value;
			}
		}
	}
}
