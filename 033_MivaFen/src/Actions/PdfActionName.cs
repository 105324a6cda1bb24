/*
 * Lists named actions for page navigation and printing, with NextPage as value 0.
 */
namespace MivaFen.Actions
{
	public enum PdfActionName
	{
		NextPage,
		PrevPage,
		FirstPage,
		LastPage,
		Print
	}
}
