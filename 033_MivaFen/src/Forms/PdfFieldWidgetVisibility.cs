/*
 * The values are explicit and not sequential, so VisibleNonPrintable, not Visible, is the default
 * 0.
 */
namespace MivaFen.Forms
{   
	public enum PdfFieldWidgetVisibility
	{
		Visible = 4,
		Hidden = 6,
		VisibleNonPrintable = 0,
		HiddenPrintable = 36
	}
}
