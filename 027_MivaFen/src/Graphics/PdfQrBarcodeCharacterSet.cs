/*
 * QR character sets, Cp437 at 0 through UTF8 at 3.
 */
namespace MivaFen.Graphics
{
public enum PdfQrBarcodeCharacterSet
{
Cp437,
ShiftJIS,
ISO88591,
UTF8,
}
}
