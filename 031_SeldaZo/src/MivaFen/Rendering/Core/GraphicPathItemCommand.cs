/*
 * Byte codes for path item commands, compared against ItemCommand when paths are walked; EndPoly
 * and Mask share the value 15, the low four bits.
 */
using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicPathItemCommand
    {
        public const byte Stop = 0;
        public const byte MoveTo = 1;
        public const byte LineTo = 2;
        public const byte CCurve = 3;
        public const byte VCurve = 4;
        public const byte YCurve = 5;
        public const byte Close = 6;
        public const byte EndPoly = 15;
        public const byte Mask = 15;
    }
}
