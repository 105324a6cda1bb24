/*
 * Print states PrintWhenVisible at 0, AlwaysPrint at 1 and NeverPrint at 2.
 */
namespace MivaFen.Graphics.OptionalContent
{
public enum PdfOptionalContentGroupPrintState
{
PrintWhenVisible,
AlwaysPrint,
NeverPrint,
}
}
