/*
 * QR levels L, M, Q and H, valued 0 to 3 in order.
 */
namespace MivaFen.Graphics
{
public enum PdfQrBarcodeErrorCorrectionLevel
{
L,
M,
Q,
H,
}
}
