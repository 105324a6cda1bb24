using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// Tags of TrueType font formats and tables.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PdfTrueTypeTags
    {
        /// <summary>
        /// Collection file marker; the first four values identify container formats, the rest name
        /// tables.
        /// </summary>
        Ttcf = 0x74746366,
        Otto = 0x4F54544F,
        True = 0x74727565,
        /// <summary>
        /// Each value is the big-endian packing of the four-character tag, matching
        /// DirectoryEntry.Tag.
        /// </summary>
        Typ1 = 0x74797031,
        // head table
        Head = 0x68656164,
        // maxp table
        Maxp = 0x6D617870,
        // cmap table
        Cmap = 0x636D6170,
        // name table
        Name = 0x6E616D65,
        // post table
        Post = 0x706F7374,
        // hhea table
        Hhea = 0x68686561,
        // hmtx table
        Hmtx = 0x686D7478,
        // OS/2 table
        Os2 = 0x4F532F32,
        // loca table
        Loca = 0x6C6F6361,
        // glyf table
        Glyf = 0x676C7966,
        // CFF table
        Cff = 0x43464620,
    }
}
