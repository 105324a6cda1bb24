/*
 * Default states On at 0, Off at 1 and None at 2.
 */
namespace MivaFen.Graphics.OptionalContent
{
public enum PdfOptionalContentGroupDefaultState
{
On,
Off,
None,
}
}
