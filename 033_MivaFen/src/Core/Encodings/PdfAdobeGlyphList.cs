/*
 * Declares part of a class holding one static string-to-character dictionary, hidden from editor
 * listings.
 */
using System.Collections.Generic;
using System.ComponentModel;
namespace MivaFen.Core.Encodings
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class PdfAdobeGlyphList
    {
        /// <summary>
        /// Static, so every use shares one map; it stays null until something assigns it.
        /// </summary>
        private static  Dictionary<string, char> versionID;
    }
}
