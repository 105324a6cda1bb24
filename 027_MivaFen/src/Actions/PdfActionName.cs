/*
 * Lists the named navigation and print commands an action can carry, numbered from zero.
 */
namespace MivaFen.Actions
{
	public enum PdfActionName
	{
		NextPage = 0,
		PrevPage = 1,
		FirstPage = 2,
		LastPage = 3,
		Print = 4
	}
}
