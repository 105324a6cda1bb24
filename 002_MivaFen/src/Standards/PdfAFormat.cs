/*
 * PDF/A conformance levels numbered 0 to 6; PdfA1b is 0 and so is the default.
 */
namespace MivaFen.Standards
{
  public enum PdfAFormat
  {
    PdfA1b = 0,
    PdfA2a = 1,
    PdfA2b = 2,
    PdfA2u = 3,
    PdfA3a = 4,
    PdfA3b = 5,
    PdfA3u = 6
  }
}
