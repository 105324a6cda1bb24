/*
 * Form data formats FDF at 0, XFDF at 1 and XML at 2.
 */
namespace MivaFen.Forms
{
public enum PdfFormDataFormat
{
FDF,
XFDF,
XML,
}
}
