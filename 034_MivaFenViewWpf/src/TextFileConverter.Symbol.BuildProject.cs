/*
 * Keeps the PdfDocumentView given at construction and exposes it read-only through TestEmulator.
 */
namespace MivaFen.View.Wpf
{
	class TextFileConverter
	{
		protected PdfDocumentView firstSyncObject;

		public TextFileConverter(PdfDocumentView pdfView)
		{
			firstSyncObject = pdfView;
		}

		internal PdfDocumentView TestEmulator
		{
			get
			{
				return firstSyncObject;
			}
		}
	}
}
