/*
 * Policies AllOn, AnyOn, AnyOff and AllOff, valued 0 to 3.
 */
namespace MivaFen.Graphics.OptionalContent
{
public enum PdfOptionalContentVisibilityPolicy
{
AllOn,
AnyOn,
AnyOff,
AllOff,
}
}
