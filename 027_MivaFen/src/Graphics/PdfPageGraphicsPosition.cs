/*
 * UnderExistingPageContent is 0 and the default; OverExistingPageContent is 1.
 */
namespace MivaFen.Graphics
{
public enum PdfPageGraphicsPosition
{
UnderExistingPageContent,
OverExistingPageContent,
}
}
