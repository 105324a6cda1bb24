/*
 * Gives each table tag and font header value as a big-endian int. These are the same integers the
 * parsers read from a table directory, so tags can be compared with == and used as dictionary
 * keys.
 */
namespace MivaFen.Graphics.Fonts.Otf
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class OtfTableTag
    {
        /// <summary>
        /// Header values: Ttcf, Otto and True match the collection and font headers that
        /// OtfStreamParser tests as literals.
        /// </summary>
        public const int Ttcf = 0x74746366;
        public const int Otto = 0x4F54544F;
        public const int True = 0x74727565;
        public const int Typ1 = 0x74797031;
        /// <summary>
        /// Table tags. Equality is exact, so all four bytes, letter case included, must match a
        /// directory entry.
        /// </summary>
        public const int Avar = 0x61766172;
        public const int Head = 0x68656164;
        public const int Maxp = 0x6D617870;
        public const int Cmap = 0x636D6170;
        public const int Colr = 0x434F4C52;
        public const int Cpal = 0x4350414C;
        public const int Cblc = 0x43424C43;
        public const int Cbdt = 0x43424454;
        public const int Dsig = 0x44534947;
        public const int Name = 0x6E616D65;
        public const int Post = 0x706F7374;
        public const int Hhea = 0x68686561;
        public const int Hmtx = 0x686D7478;
        public const int Os2 = 0x4F532F32;
        public const int Loca = 0x6C6F6361;
        public const int Glyf = 0x676C7966;
        public const int Cff = 0x43464620;
        public const int Cvt = 0x63767420;
        public const int Kern = 0x6B65726E;
        public const int Gdef = 0x47444546;
        public const int Gsub = 0x47535542;
        public const int Gpos = 0x47504F53;
        public const int Prep = 0x70726570;
        public const int Fpgm = 0x6670676D;
        public const int Svg = 0x53564720;
    }
}
