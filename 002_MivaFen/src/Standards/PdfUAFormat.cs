/*
 * PDF/UA versions; PdfUA1 is the only member, at value 0.
 */
namespace MivaFen.Standards
{
  public enum PdfUAFormat
  {
    PdfUA1 = 0
  }
}
