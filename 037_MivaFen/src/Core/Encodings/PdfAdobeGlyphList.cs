/*
 * Declares part of a partial class, hidden from editor browsing, that holds one static
 * string-to-character map.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;

namespace MivaFen.Core.Encodings
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class PdfAdobeGlyphList
    {
        /// <summary>
        /// Static, so every instance shares this one map, and it stays null until it is assigned.
        /// </summary>
        private static Dictionary<string, char> handlerHeader;
    }
}
