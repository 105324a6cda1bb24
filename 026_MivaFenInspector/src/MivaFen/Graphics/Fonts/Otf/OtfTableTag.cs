/*
 * Holds the 32-bit values that the parsers compare with tags and versions read big-endian from a
 * font, such as the collection check and the directory keys in ClientFactory.
 */
namespace MivaFen.Graphics.Fonts.Otf
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class OtfTableTag
    {
        /// <summary>
        /// Compared with the first value of the stream to switch to collection parsing.
        /// </summary>
        public const int Ttcf = 1953784678;
        /// <summary>
        /// Otto and True are accepted as single-font versions, alongside any value whose upper 16
        /// bits equal 1.
        /// </summary>
        public const int Otto = 1330926671;
        public const int True = 1953658213;
        public const int Typ1 = 1954115633;
        public const int Avar = 1635148146;
        /// <summary>
        /// Head, Maxp and Hhea go first in the order ClientFactory builds when none is supplied.
        /// </summary>
        public const int Head = 1751474532;
        public const int Maxp = 1835104368;
        public const int Cmap = 1668112752;
        public const int Colr = 1129270354;
        public const int Cpal = 1129333068;
        public const int Cblc = 1128418371;
        public const int Cbdt = 1128416340;
        public const int Dsig = 1146308935;
        public const int Name = 1851878757;
        public const int Post = 1886352244;
        public const int Hhea = 1751672161;
        public const int Hmtx = 1752003704;
        public const int Os2 = 1330851634;
        public const int Loca = 1819239265;
        public const int Glyf = 1735162214;
        public const int Cff = 1128678944;
        public const int Cvt = 1668707360;
        public const int Kern = 1801810542;
        public const int Gdef = 1195656518;
        public const int Gsub = 1196643650;
        public const int Gpos = 1196445523;
        public const int Prep = 1886545264;
        public const int Fpgm = 1718642541;
        public const int Svg = 1398163232;
    }
}
