/*
 * Enumerates the action kinds that each action class passes to its base constructor, with Unknown
 * as zero.
 */
namespace MivaFen.Actions
{
	public enum PdfActionType
	{
		Unknown = 0,
		GoTo3DView = 1,
		GoTo = 2,
		Hide = 3,
		JavaScript = 4,
		Launch = 5,
		Named = 6,
		RemoteGoTo = 7,
		ResetForm = 8,
		SetOcgState = 9,
		SubmitForm = 10,
		Uri = 11,
		Rendition = 12
	}
}
