/*
 * Lists TIFF compression schemes under the numeric codes of the TIFF Compression tag.
 * EditorBrowsable(Never) hides the enum from IntelliSense.
 */
using System.ComponentModel;
namespace MivaFen.Imaging.Tiff {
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
