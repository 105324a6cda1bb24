/*
 * Signature lock types All, Include and Exclude, valued 0 to 2.
 */
namespace MivaFen.Forms
{
public enum PdfSignatureLockType
{
All,
Include,
Exclude,
}
}
