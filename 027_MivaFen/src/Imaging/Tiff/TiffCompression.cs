/*
 * Editor-hidden; explicit values 1 to 8, then PackBits at 32773, listed after Zip at 32946 though
 * smaller.
 */
using System.ComponentModel;

namespace MivaFen.Imaging.Tiff
{
[EditorBrowsable(EditorBrowsableState.Never)]
public enum TiffCompression
{
Uncompressed = 1,
CCITT1D = 2,
Group3Fax = 3,
Group4Fax = 4,
LZW = 5,
JPEG = 6,
JPEG2 = 7,
AdobeDeflate = 8,
Zip = 32946,
PackBits = 32773,
}
}
