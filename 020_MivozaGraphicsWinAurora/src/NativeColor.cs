/*
 * Holds four colour components as doubles in a packed struct for native calls, and packs them into
 * one 32-bit value.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class NativeColor
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct Components
        {
            internal double Value1;
            internal double Value2;
            internal double Value3;
            internal double Value4;
        }

        internal Components Values;

        internal NativeColor(double value1, double value2, double value3, double value4)
        {
            this.Values = new Components
                {
                    Value1 = value1, Value2 = value2, Value3 = value3, Value4 = value4
                };
        }

        internal uint ToUInt32()
        {
            // Each component is scaled to 0–255 and rounded by adding 0.5, with Value1 in the top
            // byte: (1, 0.5, 0, 1) gives 255, 128, 0, 255, that is 0xFF8000FF; a component above
            // 1, such as 2 giving 510, spills into the byte above.
            return ((uint) (Values.Value1*255d + 0.5) << 24)
                   + ((uint) (Values.Value2*255d + 0.5) << 16)
                   + ((uint) (Values.Value3*255d + 0.5) << 8)
                   + (uint) (Values.Value4*255d + 0.5);
        }
    }
}
