/*
 * Ruby positions Before at 0, then After, Warichu and Inline up to 3.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardLayoutRubyPosition
{
Before,
After,
Warichu,
Inline,
}
}
