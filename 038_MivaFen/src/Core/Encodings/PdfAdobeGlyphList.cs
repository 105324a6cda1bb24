/*
 * Holds a static string-to-character lookup in a partial class hidden from editor member listings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Resources;

namespace MivaFen.Core.Encodings
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class PdfAdobeGlyphList
    {
        /// <summary>
        /// Shared across the whole type and null until something assigns it.
        /// </summary>
        private static Dictionary<string, char> addressInstance;
    }
}
