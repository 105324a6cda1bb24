/*
 * Eight zoom modes, with XYZ at 0 and so default, and FitBV at 7.
 */
namespace MivaFen.Destinations
{
public enum PdfDestinationZoomMode
{
XYZ,
Fit,
FitH,
FitV,
FitR,
FitB,
FitBH,
FitBV,
}
}
