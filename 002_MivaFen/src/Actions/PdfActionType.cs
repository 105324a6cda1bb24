/*
 * Lists PDF action kinds; Unknown is first, so it is the default value 0.
 */
namespace MivaFen.Actions
{
	public enum PdfActionType
	{
		Unknown,
        GoTo3DView,
        GoTo,
		Hide,
		JavaScript,
		Launch,
		Named,
		RemoteGoTo,
		ResetForm,
		SetOcgState,
		SubmitForm,
		Uri,
		Rendition
	}
}
