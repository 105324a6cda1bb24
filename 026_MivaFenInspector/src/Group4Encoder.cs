using System.IO;

using MivaFen.Imaging.Tiff;

namespace MivaFen.Inspector
{
    /// <summary>
    /// CCITT Group 4 encoding of a packed one-bit-per-pixel image (width, height, rows, whether a
    /// set bit is black). The coding is the core library's CcittEncoder; the result comes back in
    /// this part's own block stream.
    /// </summary>
    internal class Group4Encoder
    {
        private CcittEncoder encoder;

        internal Group4Encoder(int width, int height, Stream source, bool blackIs1)
        {
            this.encoder = new CcittEncoder(width, height, source, blackIs1);
        }

        internal TeltanexManager Encode()
        {
            var encoded = this.encoder.Encode();
            var result = new DirectoryContext();
            encoded.CopyTo(result);
            result.Position = 0;
            return result;
        }
    }
}
