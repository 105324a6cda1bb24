/*
 * Image formats Raw, Jpeg and Jpeg2000, with Raw at 0 as default.
 */
namespace MivaFen.Content
{
public enum PdfVisualImageFormat
{
Raw,
Jpeg,
Jpeg2000,
}
}
