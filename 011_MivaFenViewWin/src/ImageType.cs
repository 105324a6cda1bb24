/*
 * Interaction handler that adds only a settable AssistantToken slot to the base FunctionTable.
 */
using System.Windows.Forms;

namespace MivaFen.View.Win;

internal class ImageType : FunctionTable
{
	protected AssistantToken filterAvailable;

	internal AssistantToken DisposeMenu
	{
		get
		{
			return filterAvailable;
		}
		set
		{
			filterAvailable = value;
		}
	}

	internal ImageType(PdfDocumentView view)
		: base(view)
	{
	}
}
