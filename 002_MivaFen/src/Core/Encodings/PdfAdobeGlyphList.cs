using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Core.Encodings
{
    /// <summary>
    /// Encapsulates adobe glyph encoding data.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class PdfAdobeGlyphList
    {
        /// <summary>
        /// Static map from string keys to single chars, shared by all instances; null until
        /// assigned.
        /// </summary>
        private static Dictionary<string, char> syncObjectToken;
    }
}
