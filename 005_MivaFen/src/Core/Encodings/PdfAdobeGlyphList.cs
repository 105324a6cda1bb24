/*
 * Declares a hidden, shared static lookup from strings to single characters.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Core.Encodings
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class PdfAdobeGlyphList
    {
        /// <summary>
        /// Static and null until assigned; one map serves every instance.
        /// </summary>
        private static Dictionary<string, char> nodeInitialized;
    }
}
