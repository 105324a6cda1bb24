/*
 * Byte codes for path item commands, from Stop at 0 to Close at 6. EndPoly and Mask share 0x0F,
 * the low four bits that hold every code here.
 */
using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class GraphicPathItemCommand
    {
        public const byte Stop = 0x00;
        public const byte MoveTo = 0x01;
        public const byte LineTo = 0x02;
        public const byte CCurve = 0x03;
        public const byte VCurve = 0x04;
        public const byte YCurve = 0x05;
        public const byte Close = 0x06;
        public const byte EndPoly = 0x0F;
        public const byte Mask = 0x0F;
    }
}
