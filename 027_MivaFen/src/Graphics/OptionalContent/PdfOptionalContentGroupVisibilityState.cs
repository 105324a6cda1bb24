/*
 * Visibility states VisibleWhenOn at 0, AlwaysVisible at 1 and NeverVisible at 2.
 */
namespace MivaFen.Graphics.OptionalContent
{
public enum PdfOptionalContentGroupVisibilityState
{
VisibleWhenOn,
AlwaysVisible,
NeverVisible,
}
}
