/*
 * Names the fixed navigation and print actions a document can trigger.
 */
namespace MivaFen.Actions
{
	public enum PdfActionName
	{
		NextPage,
		PrevPage,
		FirstPage,
		LastPage,
		Print,
	}
}
