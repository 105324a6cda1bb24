/*
 * Checked states Off at 0 as default, On at 1 and Neutral at 2.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardPrintFieldChecked
{
Off,
On,
Neutral,
}
}
