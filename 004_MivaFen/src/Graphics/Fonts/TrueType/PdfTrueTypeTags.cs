/*
 * Four-character table and file type tags, each packed into an int big-endian so it can be
 * compared directly with a tag read from the file.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType {
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum PdfTrueTypeTags {
        /// <summary>
        /// The first character lands in the top byte: 't' is 0x74, 'c' 0x63 and 'f' 0x66, so Ttcf
        /// is 0x74746366.
        /// </summary>
        Ttcf = ('t' << 24 ) | ('t' << 16) | ('c' << 8) | ('f'),
        Otto = ('O' << 24) | ('T' << 16) | ('T' << 8) | ('O'),
        /// <summary>
        /// Written as a hex literal with a cast instead of packed characters.
        /// </summary>
        True = ((int)(0x74727565)),
        Typ1 = ('t' << 24) | ('y' << 16) | ('p' << 8) | ('1'),
        Head = ('h' << 24) | ('e' << 16) | ('a' << 8) | ('d'),
        Maxp = ('m' << 24) | ('a' << 16) | ('x' << 8) | ('p'),
        Cmap = ('c' << 24) | ('m' << 16) | ('a' << 8) | ('p'),
        Name = ('n' << 24) | ('a' << 16) | ('m' << 8) | ('e'),
        Post = ('p' << 24) | ('o' << 16) | ('s' << 8) | ('t'),
        Hhea = ('h' << 24) | ('h' << 16) | ('e' << 8) | ('a'),
        Hmtx = ('h' << 24) | ('m' << 16) | ('t' << 8) | ('x'),
        /// <summary>
        /// The slash is part of the tag itself, so all four bytes are significant.
        /// </summary>
        Os2  = ('O' << 24) | ('S' << 16) | ('/' << 8) | ('2'),
        Loca = ('l' << 24) | ('o' << 16) | ('c' << 8) | ('a'),
        Glyf = ('g' << 24) | ('l' << 16) | ('y' << 8) | ('f'),
        /// <summary>
        /// Padded with a trailing space because every tag takes exactly four bytes.
        /// </summary>
        Cff  = ('C' << 24) | ('F' << 16) | ('F' << 8) | (' '),
    }
} // namespace
