/*
 * Page image formats: three TIFF variants, PNG and raw.
 */
namespace MivaFen.Rendering;

public enum PdfPageImageFormat
{
    Tiff,
    TiffZipCompressed,
    TiffLzwCompressed,
    Png,
    Raw
}
