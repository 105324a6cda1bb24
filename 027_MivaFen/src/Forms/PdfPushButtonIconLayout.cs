/*
 * Seven icon layouts, NoIcon at 0 through IconOverlay at 6.
 */
namespace MivaFen.Forms
{
public enum PdfPushButtonIconLayout
{
NoIcon,
IconOnly,
IconTop,
IconBottom,
IconLeft,
IconRight,
IconOverlay,
}
}
