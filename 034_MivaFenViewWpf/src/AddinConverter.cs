/*
 * WPF command tied to one page: it can always execute, ignores its parameter, and calls SortFile
 * on the stored view for that page.
 */
namespace MivaFen.View.Wpf
{
	class AddinConverter : System.Windows.Input.ICommand
	{
		private PdfDocumentView firstSyncObject;
		private PdfVisualPage currentID;

		public AddinConverter(PdfDocumentView pdfView, PdfVisualPage targetPage)
		{
			firstSyncObject = pdfView;
			currentID = targetPage;
		}

		public event System.EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			firstSyncObject.SortFile(currentID);
		}
	}
}
