/*
 * Holds one static string-to-character map for this partial class, hidden from editor completion
 * lists.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Core.Encodings
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class PdfAdobeGlyphList
    {
        /// <summary>
        /// Static, so all instances share it; it is null until assigned.
        /// </summary>
        private static Dictionary<string, char> lastFont;
    }
}
