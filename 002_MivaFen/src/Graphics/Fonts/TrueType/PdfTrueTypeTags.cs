/*
 * Lists tag values for font file identifiers and font tables as fixed 32-bit constants.
 * EditorBrowsable(Never) hides the enum from editor code completion, but it stays public and
 * usable.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType {

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PdfTrueTypeTags {
        Ttcf = 1953784678,
        Otto = 1330926671,
        True = 1953658213,
        Typ1 = 1954115633,
        Head = 1751474532,
        Maxp = 1835104368,
        Cmap = 1668112752,
        Name = 1851878757,
        Post = 1886352244,
        Hhea = 1751672161,
        Hmtx = 1752003704,
        Os2 = 1330851634,
        Loca = 1819239265,
        Glyf = 1735162214,
        Cff = 1128678944,
        Kern = 1801810542,
        Gsub = 1196643650,
        Gpos = 1196445523,
    }
}
