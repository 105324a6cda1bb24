/*
 * Explicit, unordered values; VisibleNonPrintable is 0, so the default value names it.
 */
namespace MivaFen.Forms
{
public enum PdfFieldWidgetVisibility
{
Visible = 4,
Hidden = 6,
VisibleNonPrintable = 0,
HiddenPrintable = 36,
}
}
