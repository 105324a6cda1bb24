/*
 * Adds one static string-to-char dictionary field to this partial class.
 */
using System.Collections.Generic;
using System.ComponentModel;


namespace MivaFen.Core.Encodings
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public partial class PdfAdobeGlyphList
  {
    /// <summary>
    /// Stays null until assigned, since it has no initializer.
    /// </summary>
    static Dictionary<string, char> versionCache;
  }
}
