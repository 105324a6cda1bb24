/*
 * Holds horizontal metrics as three arrays: widths, advance widths and signed left side bearings.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HmtxTable
    {
        public ushort[] Widths;
        public ushort[] AdvanceWidth;
        public short[] LeftSideBearing;
    }
}
