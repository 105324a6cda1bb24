using System.ComponentModel;
using System.IO;

using MivaFen.NetCore;

namespace MivaFen.Core.Filters
{
    /// <summary>
    /// The public face of the stream filters for the rendering library, which compresses the
    /// bitmaps it saves; the filters themselves are NetCore.StreamFilters.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Filter
    {
        /// <summary>
        /// Compresses the whole input, from its start, into output as zlib (Flate) data and returns
        /// the number of bytes written.
        /// </summary>
        public static long FlateEncode(Stream input, Stream output)
        {
            return StreamFilters.FlateEncode(input, output);
        }
    }
}
