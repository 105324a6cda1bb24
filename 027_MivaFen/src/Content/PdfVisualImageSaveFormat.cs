/*
 * Six save formats, with Tiff at 0 and Raw last at 5.
 */
namespace MivaFen.Content
{
public enum PdfVisualImageSaveFormat
{
Tiff,
TiffZipCompressed,
TiffLzwCompressed,
Png,
Native,
Raw,
}
}
