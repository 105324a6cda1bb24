/*
 * Holds, for subclasses, the drawing appearance in lineToken and an ActivityResolver read and
 * replaced through CopyComponent.
 */
namespace MivaFen.View.Wpf
{
	class DiskStack : MenuContext
	{
		protected PathVisualAppearance lineToken;

		protected ActivityResolver optionsList;

		internal DiskStack(PdfDocumentView pdfView)
			: base(pdfView)
		{
		}

		internal ActivityResolver CopyComponent
		{
			get
			{
				return optionsList;
			}
			set
			{
				optionsList = value;
			}
		}
	}
}
